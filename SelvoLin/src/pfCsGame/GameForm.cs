/*
 * Runs the game on the main thread without Application.Run: the form builds a PfNet display, loads
 * the background and the shared particle image, and creates the fighter, then start loops until a
 * mouse-up sets exit. Each pass moves the fighter, maybe spawns a particle at its position, moves
 * the particles, draws background, particles and fighter in that order, presents the frame and
 * pumps window messages.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using pfCsGame.Objects;
using SelvoLin;
using SelvoLin.Displays;
using System.Collections;

namespace pfCsGame
{
    public class GameForm : Form
    {
        private SelvoLin.Displays.Base display;
        private SelvoLin.Displays.Base.Image imgBackground;
        private Objects.Base fighter;
        private Queue particles;
        private const int maxParticles = 20;
        private const int nbrRock = 6;
        public static GameForm gameForm;
        private bool exit = false;
        public GameForm()
        {
            WindowState = FormWindowState.Maximized;
            display = new PfNet(this);
            imgBackground = display.loadImage("background.jpg", false);
            // Particle draws with this static image, so it must be set before the first particle
            // is drawn.
            Particle.image = display.loadImage("particle.png", true);
            fighter = new LostFighter(display);
            particles = new Queue(maxParticles);
        }
        public void start()
        {
            while (!exit)
            {
                int tickTime = Environment.TickCount;
                fighter.doTurn();
                // Half the passes add a particle; at 20 the oldest is dropped first, so the queue
                // never exceeds maxParticles.
                if (Utilities.random.Next(2) == 0)
                {
                    if (particles.Count == maxParticles)
                        particles.Dequeue();
                    particles.Enqueue(new Particle((int)fighter.x, (int)fighter.y));
                }
                foreach (Particle particle in particles)
                    particle.doTurn();

                display.beginDraw();
                display.drawImage(imgBackground, 0, 0);
                foreach (Particle particle in particles)
                    particle.draw(display);
                fighter.draw(display);
                display.finishDraw();
                // With no Application.Run, this is where mouse-up and other window messages are
                // handled.
                Application.DoEvents();
                tickTime = Environment.TickCount - tickTime;
                // Caps a pass at 33 ms: a pass that took 10 ms sleeps 23, and one of 33 ms or more
                // doesn't sleep.
                if (33 - tickTime > 0)
                    Thread.Sleep(33 - tickTime);
            }
            display.dispose();
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            exit = true;
        }
        static void Main()
        {
            gameForm = new GameForm();
            gameForm.Show();
            gameForm.start();
        }
    }
}
