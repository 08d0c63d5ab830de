// The start: it does the host's part of Unity, which does not run here. It builds the scene named
// by its first argument (Scenes.cs), then runs frames until Application.Quit or the end of its
// commands (Host.cs), which it reads from standard input, one a line.
using System;
using System.Runtime.InteropServices;

static class Program
{
    static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "main";
        var host = new Host(Console.Out, realTime: true);
        try
        {
            Scenes.Build(scene);
        }
        catch (ArgumentException e)
        {
            Console.Error.WriteLine(e.Message);
            return 2;
        }
        host.Run(Console.In);
        // Unity ends its process on Quit whatever the scripts' threads are doing. Environment.Exit
        // does not under Mono: it finalizes each socket still open (the YARP ports the scripts leave
        // open) and each waits about a second for the thread blocked on it. _exit ends it at once.
        Console.Out.Flush();
        _exit(0);
        return 0;
    }

    [DllImport("libc")]
    static extern void _exit(int status);
}
