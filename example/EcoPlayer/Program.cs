/*
 * Runs a Player on the StreamingAssets folder beside the executable and prints its answer to each
 * non-blank input line, stopping when Run returns null for quit or at end of input.
 */
using System;
using System.IO;

namespace EcoPlayer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            Player player = new Player(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
            Console.WriteLine("MainScene is up. Commands: screen, click PATH, slide NAME VALUE, frames N, wait SECONDS, size W H, quit");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                string answer = player.Run(line);
                if (answer == null) break;
                Console.WriteLine(answer);
            }
        }
    }
}
