/*
 * Moving object for the game loop: doTurn advances the position along angle, in radians, by speed
 * and wraps it around the primary screen, and subclasses draw themselves.
 */
using System;
using System.Windows.Forms;
using SelvoLin.Displays;

namespace pfCsGame.Objects
{
    public abstract class Base
    {
        public double x;
        public double y;
        public double angle;
        public double speed;
        public double rotationSpeed;

        public abstract void draw(SelvoLin.Displays.Base display);
        public virtual void doTurn()
        {
            x = (x + Math.Cos(angle) * speed) % Screen.PrimaryScreen.Bounds.Width;
            // y is subtracted so positive angles point up the screen; C# % keeps the sign, so x =
            // -3 with width 240 stays -3 and becomes 237 below.
            y = (y - Math.Sin(angle) * speed) % Screen.PrimaryScreen.Bounds.Height;
            if (x < 0)
                x += Screen.PrimaryScreen.Bounds.Width;
            if (y < 0)
                y += Screen.PrimaryScreen.Bounds.Height;
            angle += rotationSpeed % (Math.PI * 2);
        }
    }
}
