using System;

namespace Host
{
    // Starts the game and reads typed commands, one a line: tap NAME, hold NAME SECONDS, drag FROM TO, aim DX DY, wait SECONDS, show, quit.
    public static class Program
    {
        public static int Main(string[] args)
        {
            GameHost host = new GameHost(Console.Out);
            host.Start();
            Console.Out.WriteLine(host.Show());
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                if (!host.Command(line)) break;
            }
            host.Quit();
            return 0;
        }
    }
}
