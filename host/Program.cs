// The start: Unity's part of starting and driving the game, from typed commands (tap, wait, show, quit).
using System;

public static class Program
{
    public static void Main()
    {
        GameSetup.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            if (!GameSetup.Command(line)) break;
        }
        GameSetup.End();
    }
}
