// The start: lays out the scene, then reads one command a line and prints what a player would see.
// Arguments: --data FOLDER (where the game saves; default ~/.shmup-data), --mobile (touch flight).
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        string t_data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".shmup-data");
        int t_at = Array.IndexOf(args, "--data");
        if (t_at >= 0 && t_at + 1 < args.Length) t_data = args[t_at + 1];
        GameScene.Load(t_data, Array.IndexOf(args, "--mobile") >= 0);
        Console.WriteLine(GameScene.Describe());
        string t_line;
        while ((t_line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + t_line);
            GameScene.Run(t_line);
            Console.WriteLine(GameScene.Describe());
            if (t_line.Trim() == "quit") break;
        }
    }
}
