/*
 * Shared statics: the running assembly's directory, prefixed to image paths, and one tick-seeded
 * random generator.
 */
using System;
using System.IO;
using System.Reflection;

namespace SelvoLin
{
    public class Utilities
    {
        public static string applicationPath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
        public static Random random = new Random(Environment.TickCount);
    }
}
