// Stand-in for the phone's player: builds the scene, runs frames at 30 a second and reads the host's commands.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
    /// <summary>Commands come one a line from the file named by the first argument, else from stdin. Each runs after
    /// the one before, with a frame after it; frames run on while no command waits. The program ends at quit, at
    /// Application.Quit, or when the input ends.</summary>
    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        var input = args.Length > 0 ? new StreamReader(args[0], Encoding.UTF8) : Console.In;
        var commands = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = input.ReadLine()) != null) commands.Add(line);
            commands.CompleteAdding();
        }) { IsBackground = true }.Start();

        Host.CreateScene();
        while (!Host.QuitRequested && !Application.quitRequested)
        {
            if (commands.TryTake(out var line))
            {
                Console.Write(Host.Execute(line));
                Console.Out.Flush();
            }
            else if (commands.IsCompleted) break;
            PlayerLoop.Run(PlayerLoop.FrameTime);
        }
        PlayerLoop.Shutdown();
    }
}
