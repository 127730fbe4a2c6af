// The start: loads LoginScreen and runs frames in real time (about 30 a second) until the game quits or
// `quit` is typed. Each line typed on standard input is one command (see Commands.cs and README.md).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Enqueue(line);
            }
        });
        reader.IsBackground = true;
        reader.Start();

        Scenes.Start();
        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        while (!Engine.QuitRequested)
        {
            string command;
            while (lines.TryDequeue(out command))
            {
                Commands.Run(command);
            }
            double now = clock.Elapsed.TotalSeconds;
            Engine.Step((float)(now - last));
            last = now;
            Thread.Sleep(33);
        }
        Engine.Send("OnApplicationQuit");
    }
}
