// The start: it does the host's part of Unity, which does not run here. It builds the scene named
// by its first argument (Scenes.cs), then runs frames until Application.Quit or the end of its
// commands (Host.cs), which it reads from standard input, one a line.
using System;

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
        // The scripts' listener threads are not background threads; the host ends them with the process.
        Environment.Exit(0);
        return 0;
    }
}
