using PocketFrogNet;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PocketFrogNetTests
{
    [Fact]
    public void ColorPacksFiveSixFive()
    {
        Assert.Equal(0xFC08, PFUtility.color(255, 128, 64));
    }
}
