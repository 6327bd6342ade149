/*
 * Holds the settings that Display.Create passes by reference to native display creation; the
 * two-argument constructor fixes the size at 240 by 320.
 */
using System;

namespace PocketFrogNet
{
    public struct DisplayParameters
    {
        public UInt32 m_width;
        public UInt32 m_height;

        public Orientation m_orientation;
        public SwapEffect m_swapEffect;

        public DisplayParameters( Orientation orientation, SwapEffect swapEffect )
        {
            m_width = 240;
            m_height = 320;
            m_orientation = orientation;
            m_swapEffect = swapEffect;
        }
    }
}
