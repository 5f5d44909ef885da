// The host program: builds the scenes, runs the frame loop and reads the player's commands from
// standard input, one a line, until quit or the end of the input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Host.Start();
        Console.WriteLine("Ready. Commands: shoot DEG, press NAME, wait S, scene NAME, board, quit");
        string line;
        while ((line = Console.ReadLine()) != null && Host.Execute(line, Console.WriteLine))
        {
        }
        Engine.Quit();
    }
}
