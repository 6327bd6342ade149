/*
 * Particles start at the given point with a random heading, a speed below 0.8 and a spin between
 * -π/120 and π/120 per turn, and all share one static image.
 */
using System;
using SelvoLin;
using SelvoLin.Displays;

namespace pfCsGame.Objects
{
    public class Particle : Base
    {
        /// <summary>
        /// Set by GameForm before any particle is created.
        /// </summary>
        public static SelvoLin.Displays.Base.Image image;
        private const double maxSpeed = 0.8;

        public Particle(int x, int y)
        {
            this.x = x;
            this.y = y;
            angle = Utilities.random.NextDouble() * Math.PI * 2;
            speed = Utilities.random.NextDouble() * maxSpeed;
            rotationSpeed = Math.PI / 120 - Utilities.random.NextDouble() * (Math.PI / 60);
        }
        public override void draw(SelvoLin.Displays.Base display)
        {
            display.drawImageRotated(image, (int)x, (int)y, angle);
        }
    }
}
