// The start of the game in Unity's place: builds the scene, then reads commands from standard input,
// one a line, and prints the screen after each. The argument is the folder for the game's data.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        var session = new Session(args.Length > 0 ? args[0] : null);
        Console.WriteLine(session.Display());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim() == "" || line.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                session.Execute(line);
            }
            catch (ArgumentException e)
            {
                Console.WriteLine(e.Message);
            }
            Console.WriteLine(session.Display());
        }
        session.Quit();
    }
}
