using System;

namespace Launcher
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("launcher: the engine stand-in is not in place yet");
            return 0;
        }
    }
}
