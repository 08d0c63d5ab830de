// A command-line tool for the YARP stand-in (stubs/Yarp), for a person at a shell:
//   write <port>          sends each line of standard input as a bottle from <port>
//   read <port>           prints each bottle that arrives at <port>
//   reply <port>          prints each request that arrives at <port> and answers it with the next line of standard input
//   connect <src> <dst>   makes what <src> writes arrive at <dst> (the scripts' listeners connect themselves)
using System;
using System.Threading;

internal static class Program
{
    private static int Main(string[] args)
    {
        if (args.Length == 2 && args[0] == "write") return Write(args[1]);
        if (args.Length == 2 && args[0] == "read") return Read(args[1], false);
        if (args.Length == 2 && args[0] == "reply") return Read(args[1], true);
        if (args.Length == 3 && args[0] == "connect")
        {
            bool ok = NetworkBase.connect(args[1], args[2]);
            Console.Error.WriteLine(ok ? "connected " + args[1] + " -> " + args[2] : "could not connect " + args[1] + " -> " + args[2]);
            return ok ? 0 : 1;
        }
        Console.Error.WriteLine("usage: yarp-tool write <port> | read <port> | reply <port> | connect <src> <dst>");
        return 2;
    }

    private static int Write(string name)
    {
        var port = new Port();
        if (!port.open(name)) return Fail(name);
        Console.CancelKeyPress += (s, e) => port.close();
        Console.Error.WriteLine("yarp-tool: " + name + " is open; each line typed is sent as a bottle");
        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            if (!port.write(new Bottle(line))) Console.Error.WriteLine("yarp-tool: could not write");
        }
        port.close();
        return 0;
    }

    private static int Read(string name, bool answer)
    {
        var port = new BufferedPortBottle();
        var core = port.core;
        core.Strict = true; // print every line, not only the newest
        var console = new object();
        if (answer)
        {
            core.Replier = request =>
            {
                lock (console)
                {
                    Console.Out.WriteLine(request.toString());
                    Console.Out.Flush();
                    string line = Console.In.ReadLine();
                    // End of input: this request gets an empty answer, then the tool ends.
                    if (line == null) ThreadPool.QueueUserWorkItem(_ => { Thread.Sleep(200); port.close(); });
                    return new Bottle(line ?? "");
                }
            };
        }
        if (!port.open(name)) return Fail(name);
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; port.close(); };
        Console.Error.WriteLine("yarp-tool: " + name + " is open; " + (answer ? "each request is printed and answered with the next line typed" : "each bottle that arrives is printed"));
        Bottle b;
        while ((b = port.read(true)) != null)
        {
            lock (console)
            {
                Console.Out.WriteLine(b.toString());
                Console.Out.Flush();
            }
        }
        return 0;
    }

    private static int Fail(string name)
    {
        Console.Error.WriteLine("yarp-tool: could not open " + name);
        return 1;
    }
}
