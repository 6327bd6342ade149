/*
 * Creates a temporary form, shows its window handle in a message box, then disposes it.
 */
using System.Windows;
using System.Windows.Forms;

namespace PocketFrogNet
{
    public class Game
    {
        public Game()
        {
            Form f = new Form();
            MessageBox.Show(PocketFrogNet.WinAPI.GetHWnd(f).ToString());
            f.Dispose();
        }
    }
}
