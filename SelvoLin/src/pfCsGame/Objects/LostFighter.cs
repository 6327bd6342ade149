/*
 * The fighter flies at a constant 4.5 per turn, turning by rotationSpeed; once it has steered one
 * way for more than 50 turns, each turn has a one-in-ten chance to switch to a random rate in the
 * other direction.
 */
using System;
using SelvoLin;
using SelvoLin.Displays;

namespace pfCsGame.Objects
{
    public class LostFighter : Base
    {
        private SelvoLin.Displays.Base.Image image;
        private const double maxSteer = Math.PI / 30;
        private int steeringFor = 0;
        public LostFighter(SelvoLin.Displays.Base display)
        {
            image = display.loadImage("fighter.png", true);
            speed = 4.5;
        }
        public override void doTurn()
        {
            base.doTurn();
            if (steeringFor > 50 && Utilities.random.Next(10) == 0)
            {
                // The magnitude is below maxSteer (π/30 per turn); the starting rate of 0 takes
                // the else branch and turns positive.
                if (rotationSpeed > 0)
                    rotationSpeed = -1 * Utilities.random.NextDouble() * maxSteer;
                else
                    rotationSpeed = Utilities.random.NextDouble() * maxSteer;
                steeringFor = 0;
            }
            steeringFor++;
        }
        public override void draw(SelvoLin.Displays.Base display)
        {
            display.drawImageRotated(image, (int)x, (int)y, angle);
        }
    }
}
