/*
 * Pairs a window name string with a desired display orientation.
 */
using System;


namespace PocketFrogNet
{
    public struct m_config
    {
        public String szWindowName;
        public Orientation orientation;
    }
}
