// The start: Unity's part for the game's scripts. It builds the game, boots it and then reads one
// command a line from standard input (see README.md); end of input quits.
using System;

namespace Player
{
    public static class Program
    {
        public static void Main()
        {
            World world = new World(Console.Out);
            world.Run();
            Commands commands = new Commands(world);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length > 0)
                {
                    Console.WriteLine("> " + line.Trim());
                    commands.Execute(line);
                }
            }
        }
    }
}
