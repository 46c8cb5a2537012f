// The start: plays Unity's part. Registers the scenes, loads the first one (Loading, or the scene
// named as the first argument), runs the [RuntimeInitializeOnLoadMethod] methods, then runs frames
// in real time (about 60 a second) while reading one command a line from standard input (see
// Commands), until the input ends or "quit".
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
    const double FrameSeconds = 1.0 / 60;
    const float MaxDeltaTime = 0.3333333f; // Unity's default Time.maximumDeltaTime

    public static int Main(string[] args)
    {
        Scenes.Register();
        // The scripts' own switch for running off the device: the rewarded video reports done
        // at once, and no Android call is made.
        AdControl.Instance.realAndroid = false;
        EngineHost.Start(args.Length > 0 ? args[0] : "Loading", typeof(Load).Assembly);

        var input = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) input.Add(line);
            input.CompleteAdding();
        }) { IsBackground = true, Name = "stdin" };
        reader.Start();

        var clock = Stopwatch.StartNew();
        double last = 0;
        while (true)
        {
            // Commands run between frames, as input events would.
            while (input.TryTake(out string line))
            {
                if (line.Trim() == "quit") return 0;
                string output = Commands.Run(line);
                if (output.Length > 0) Console.WriteLine(output);
            }
            if (input.IsCompleted) return 0;

            double now = clock.Elapsed.TotalSeconds;
            float dt = Math.Min((float)(now - last), MaxDeltaTime);
            last = now;
            try { EngineHost.Frame(dt); }
            catch (Exception e) { Console.WriteLine("error: " + e); }

            // Sleep out the rest of this frame's sixtieth of a second.
            double wait = FrameSeconds - (clock.Elapsed.TotalSeconds - now);
            if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
        }
    }
}
