// The start: plays the Unity player's part. Boots the game, then reads typed commands from standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        var host = new GameHost(args.Length > 0 ? args[0] : "data");
        host.Boot();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            host.Execute(line);
    }
}
