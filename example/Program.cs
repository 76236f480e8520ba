using System;
using System.IO;

public static class Program
{
    /// <summary>
    /// Starts the game, then takes one command a line from standard input.
    /// </summary>
    public static void Main()
    {
        Player player = new Player(Path.Combine(AppContext.BaseDirectory, "Names"));
        Console.Write(player.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.Write(player.Run(line));
        }
    }
}
