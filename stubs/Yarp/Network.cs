// A stand-in for YARP's C# binding: only the members that the scripts call.
// Ports reach each other over TCP on 127.0.0.1 only, through a shared folder that plays the
// name server's part (YARP_STANDIN_DIR, else yarp-stand-in in the temp folder):
//   ports/<name>             the TCP port and a token of the process that has <name> open;
//   connections/<src>/<dst>  one file per connect(src, dst), kept after the ports close, so a
//                            connection holds whichever process opens each end, in either order.
// A writer looks up its connections at each write. Names are %XX-escaped into file names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

[assembly: InternalsVisibleTo("yarp-tool")]

public class NetworkBase
{
    /// <summary>
    /// Makes what src writes arrive at dst, from now on and across restarts of either end.
    /// Neither port need be open yet. Every carrier ("tcp", "udp", ...) travels the same way.
    /// </summary>
    public static bool connect(string src, string dst)
    {
        return connect(src, dst, "tcp");
    }

    public static bool connect(string src, string dst, string carrier)
    {
        try
        {
            string dir = Path.Combine(Registry.ConnectionsDir, Registry.Escape(src));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, Registry.Escape(dst)), carrier ?? "tcp");
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}

public class Network : NetworkBase
{
    /// <summary>Nothing to start: there is no name server; the shared folder is made on first use.</summary>
    public static void init() { }

    public static void fini() { }
}

/// <summary>A port that writes bottles to its connections, and may ask for a reply.</summary>
public class Port
{
    private readonly PortCore core = new PortCore();

    public bool open(string name) { return core.Open(name); }

    public void close() { core.Close(); }

    /// <summary>Sends the bottle to every port connected from this one. False only when this port is not open.</summary>
    public bool write(Bottle b) { return core.Write(b, null); }

    /// <summary>Sends cmd to the first connected port that answers, waits for its answer and puts it in reply.</summary>
    public bool write(Bottle cmd, Bottle reply) { return core.Write(cmd, reply); }
}

/// <summary>A port that receives bottles. As YARP's default, an unread bottle is replaced by a newer one.</summary>
public class BufferedPortBottle
{
    internal readonly PortCore core = new PortCore(); // yarp-tool sets Strict and Replier

    public bool open(string name) { return core.Open(name); }

    /// <summary>Closes the port; a read(true) waiting on it returns null.</summary>
    public void close() { core.Close(); }

    /// <summary>read(true) waits for the next bottle; read(false) returns null when none is waiting. Null once closed.</summary>
    public Bottle read(bool shouldWait) { return core.Read(shouldWait); }

    /// <summary>Keeps every unread bottle instead of only the newest.</summary>
    public void setStrict(bool strict = true) { core.Strict = strict; }
}

/// <summary>The shared folder.</summary>
internal static class Registry
{
    public static string Root
    {
        get
        {
            string dir = Environment.GetEnvironmentVariable("YARP_STANDIN_DIR");
            return string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "yarp-stand-in") : dir;
        }
    }

    public static string PortsDir { get { return Path.Combine(Root, "ports"); } }
    public static string ConnectionsDir { get { return Path.Combine(Root, "connections"); } }

    /// <summary>Every character but letters, digits, '-', '_' and '.' as %XX of its UTF-8 bytes.</summary>
    public static string Escape(string name)
    {
        var sb = new StringBuilder();
        foreach (byte b in Encoding.UTF8.GetBytes(name))
        {
            char c = (char)b;
            if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || (c == '.' && sb.Length > 0))
                sb.Append(c);
            else
                sb.Append('%').Append(((int)b).ToString("X2"));
        }
        return sb.ToString();
    }

    public static string Unescape(string file)
    {
        var bytes = new List<byte>();
        for (int i = 0; i < file.Length; i++)
        {
            if (file[i] == '%' && i + 2 < file.Length)
            {
                bytes.Add(byte.Parse(file.Substring(i + 1, 2), NumberStyles.HexNumber));
                i += 2;
            }
            else bytes.Add((byte)file[i]);
        }
        return Encoding.UTF8.GetString(bytes.ToArray());
    }

    /// <summary>The names connected from src.</summary>
    public static List<string> Targets(string src)
    {
        var list = new List<string>();
        string dir = Path.Combine(ConnectionsDir, Escape(src));
        if (!Directory.Exists(dir)) return list;
        foreach (string f in Directory.GetFiles(dir))
            list.Add(Unescape(Path.GetFileName(f)));
        list.Sort(StringComparer.Ordinal);
        return list;
    }

    /// <summary>"tcpport token" of the open port, or null.</summary>
    public static string Lookup(string name)
    {
        try
        {
            string file = Path.Combine(PortsDir, Escape(name));
            return File.Exists(file) ? File.ReadAllText(file).Trim() : null;
        }
        catch (IOException)
        {
            return null;
        }
    }

    public static void Register(string name, string entry)
    {
        Directory.CreateDirectory(PortsDir);
        string file = Path.Combine(PortsDir, Escape(name));
        string tmp = file + "." + Guid.NewGuid().ToString("N") + ".tmp";
        File.WriteAllText(tmp, entry);
        if (File.Exists(file)) File.Delete(file);
        File.Move(tmp, file);
    }

    /// <summary>Removes the name only if it still points at this entry (a later open of the same name keeps it).</summary>
    public static void Unregister(string name, string entry)
    {
        try
        {
            string file = Path.Combine(PortsDir, Escape(name));
            if (File.Exists(file) && File.ReadAllText(file).Trim() == entry) File.Delete(file);
        }
        catch (IOException) { }
    }
}

/// <summary>
/// An open port: a TCP listener on 127.0.0.1 that takes bottles from any process, and the outgoing
/// links to the ports it is connected to. Wire format, one line each: the writer sends the token
/// of the port it means, the port answers "ok", then each message is "D text" (data) or "R text"
/// (a request, answered with one line of reply text).
/// </summary>
internal sealed class PortCore
{
    private readonly object gate = new object();
    private readonly Queue<Bottle> inbox = new Queue<Bottle>();
    private readonly Dictionary<string, Link> links = new Dictionary<string, Link>();
    private readonly List<TcpClient> accepted = new List<TcpClient>();
    private TcpListener listener;
    private string entry;
    private bool closed;

    public string Name { get; private set; }

    /// <summary>Keep every unread bottle instead of only the newest (the tool's read wants all lines).</summary>
    public bool Strict;

    /// <summary>Answers requests; when null a request is taken in as data and answered with an empty bottle.</summary>
    public Func<Bottle, Bottle> Replier;

    public bool Open(string name)
    {
        lock (gate)
        {
            if (listener != null || string.IsNullOrEmpty(name)) return false;
            try
            {
                listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int tcpPort = ((IPEndPoint)listener.LocalEndpoint).Port;
                entry = tcpPort.ToString(CultureInfo.InvariantCulture) + " " + Guid.NewGuid().ToString("N");
                Registry.Register(name, entry);
            }
            catch (Exception)
            {
                if (listener != null) listener.Stop();
                listener = null;
                return false;
            }
            Name = name;
            closed = false;
            var t = new Thread(AcceptLoop) { IsBackground = true, Name = "yarp " + name };
            t.Start(listener);
            return true;
        }
    }

    public void Close()
    {
        lock (gate)
        {
            if (listener == null) return;
            Registry.Unregister(Name, entry);
            listener.Stop();
            listener = null;
            foreach (TcpClient c in accepted) c.Close();
            accepted.Clear();
            foreach (Link l in links.Values) l.Client.Close();
            links.Clear();
            inbox.Clear();
            closed = true;
            Monitor.PulseAll(gate);
        }
    }

    public Bottle Read(bool wait)
    {
        lock (gate)
        {
            while (inbox.Count == 0)
            {
                if (!wait || listener == null) return null;
                Monitor.Wait(gate);
            }
            return inbox.Dequeue();
        }
    }

    private void Deliver(Bottle b)
    {
        lock (gate)
        {
            if (closed) return;
            if (!Strict) inbox.Clear();
            inbox.Enqueue(b);
            Monitor.PulseAll(gate);
        }
    }

    private void AcceptLoop(object state)
    {
        var l = (TcpListener)state;
        while (true)
        {
            TcpClient c;
            try { c = l.AcceptTcpClient(); }
            catch (Exception) { return; } // stopped by Close
            lock (gate)
            {
                if (listener != l) { c.Close(); return; }
                accepted.Add(c);
            }
            new Thread(Serve) { IsBackground = true, Name = "yarp in " + Name }.Start(c);
        }
    }

    private void Serve(object state)
    {
        var c = (TcpClient)state;
        try
        {
            NetworkStream s = c.GetStream();
            var reader = new StreamReader(s, new UTF8Encoding(false));
            var writer = new StreamWriter(s, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            string token = entry.Substring(entry.IndexOf(' ') + 1);
            if (reader.ReadLine() != token) return; // not meant for this port (a stale name file)
            writer.WriteLine("ok");
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.Length < 2) continue;
                var b = new Bottle(line.Substring(2));
                if (line[0] == 'R')
                {
                    Func<Bottle, Bottle> replier = Replier;
                    Bottle answer;
                    if (replier != null) answer = replier(b);
                    else { Deliver(b); answer = new Bottle(); }
                    writer.WriteLine((answer ?? new Bottle()).toString());
                }
                else Deliver(b);
            }
        }
        catch (Exception) { } // the writer went away, or the port was closed
        finally
        {
            lock (gate) accepted.Remove(c);
            c.Close();
        }
    }

    /// <summary>Writes to every connected port that is open; with a reply bottle, only the first that answers.</summary>
    public bool Write(Bottle b, Bottle reply)
    {
        string src;
        lock (gate)
        {
            if (listener == null) return false;
            src = Name;
        }
        string text = b.toString();
        foreach (string dst in Registry.Targets(src))
        {
            string answer = Send(dst, (reply == null ? "D " : "R ") + text, reply != null);
            if (reply != null && answer != null)
            {
                reply.fromString(answer);
                return true;
            }
        }
        if (reply != null) reply.clear();
        return reply == null;
    }

    /// <summary>Sends one message line; returns the answer line for a request, "" for data, null when it did not arrive.</summary>
    private string Send(string dst, string message, bool wantAnswer)
    {
        string found = Registry.Lookup(dst);
        if (found == null) return null;
        for (int attempt = 0; attempt < 2; attempt++)
        {
            Link link = GetLink(dst, found);
            if (link == null) return null;
            try
            {
                lock (link)
                {
                    link.Writer.WriteLine(message);
                    if (!wantAnswer) return "";
                    string answer = link.Reader.ReadLine();
                    if (answer != null) return answer;
                }
            }
            catch (Exception) { }
            DropLink(dst, link);
        }
        return null;
    }

    private Link GetLink(string dst, string found)
    {
        lock (gate)
        {
            Link link;
            if (links.TryGetValue(dst, out link))
            {
                if (link.Entry == found) return link;
                link.Client.Close();
                links.Remove(dst);
            }
        }
        string[] parts = found.Split(' ');
        int tcpPort;
        if (parts.Length != 2 || !int.TryParse(parts[0], out tcpPort)) return null;
        var client = new TcpClient();
        try
        {
            client.Connect(IPAddress.Loopback, tcpPort);
            client.NoDelay = true;
            NetworkStream s = client.GetStream();
            var made = new Link
            {
                Entry = found,
                Client = client,
                Reader = new StreamReader(s, new UTF8Encoding(false)),
                Writer = new StreamWriter(s, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" },
            };
            made.Writer.WriteLine(parts[1]);
            s.ReadTimeout = 2000;
            if (made.Reader.ReadLine() != "ok") { client.Close(); return null; }
            s.ReadTimeout = Timeout.Infinite;
            lock (gate)
            {
                if (listener == null) { client.Close(); return null; }
                links[dst] = made;
            }
            return made;
        }
        catch (Exception)
        {
            client.Close();
            return null;
        }
    }

    private void DropLink(string dst, Link link)
    {
        lock (gate)
        {
            Link current;
            if (links.TryGetValue(dst, out current) && current == link) links.Remove(dst);
        }
        link.Client.Close();
    }

    private sealed class Link
    {
        public string Entry;
        public TcpClient Client;
        public StreamReader Reader;
        public StreamWriter Writer;
    }
}

// The scripts' `using Yarp;`, `using YarpUnity;`, `using Yarp.CSharp.Wrapper;` and
// `using Yarp.Affordance;` name these namespaces and use nothing from them (the types above are
// global). A namespace from another assembly exists only through a type in it, hence one each.
namespace Yarp { public static class YarpNamespace { } }
namespace YarpUnity { public static class YarpUnityNamespace { } }
namespace Yarp.CSharp.Wrapper { public static class WrapperNamespace { } }
namespace Yarp.Affordance { public static class AffordanceNamespace { } }
