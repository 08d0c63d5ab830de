// Stand-in for the notes and regions database's web script (DBmanager.php, a PHP page over a
// database), which cannot be had here: an HTTP server on 127.0.0.1 that answers the GET requests
// SpecsDB sends (?...&action=<name>) in the reply formats SpecsDB parses. Regions start from a
// plain file, one "name#;#components#;#specs#;#wiki" a line; notes, new regions and changes are
// kept in memory while it runs.
//   mono DBmanager.exe [port [regions file]]     (port 8088, regions.txt beside the program)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public class DBmanager
{
    readonly HttpListener listener = new HttpListener();
    readonly List<string[]> notes = new List<string[]>();   // id, body, nodes, date, user
    readonly List<string[]> regions;                         // name, components, specs, wiki
    int lastNoteId;

    public DBmanager(int port, string regionsFile)
    {
        regions = File.ReadAllLines(regionsFile).Where(l => l.Length > 0)
            .Select(l => l.Split(new[] { "#;#" }, StringSplitOptions.None)).ToList();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop() => listener.Close();

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext c;
            try { c = listener.GetContext(); } catch { return; }
            var q = new Dictionary<string, string>();
            foreach (string pair in c.Request.Url.Query.TrimStart('?').Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) q[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace("+", " "));
            }
            string reply;
            lock (notes) reply = Answer(q);
            byte[] body = Encoding.UTF8.GetBytes(reply);
            c.Response.ContentType = "text/plain; charset=utf-8";
            c.Response.OutputStream.Write(body, 0, body.Length);
            c.Response.Close();
        }
    }

    /// <summary>One action: the tables as SpecsDB reads them, or a line saying what was done.</summary>
    string Answer(Dictionary<string, string> q)
    {
        Func<string, string> v = k => q.TryGetValue(k, out string s) ? s : "";
        string[] note = notes.FirstOrDefault(n => n[0] == v("id"));
        string[] region = regions.FirstOrDefault(r => r[0] == v("region"));
        switch (v("action"))
        {
            case "getNotes": return Rows(notes);
            case "getRegions": return Rows(regions);
            case "insertNote":
                notes.Add(new[] { (++lastNoteId).ToString(), v("body"), v("nodes"), v("date"), v("user") });
                return "New note created: " + lastNoteId;
            case "editNote":
                if (note == null) return "No note " + v("id");
                note[1] = v("body");
                note[2] = v("nodes");
                return "Note updated";
            case "deleteNote":
                return notes.Remove(note) ? "Note deleted" : "No note " + v("id");
            case "insertRegion":
            case "insertBA":
                string name = v("action") == "insertBA" ? v("BAname") : v("region");
                if (regions.Any(r => r[0] == name)) return "Region exists: " + name;
                regions.Add(new[] { name, v("components"), v("infoDBspecs"), v("infoWikipedia") });
                return "New region created";
        }
        if (region == null) return "No region " + v("region");
        switch (v("action"))
        {
            case "updateBAnodes": region[1] = v("components"); break;
            case "cleanName": region[0] = region[0].TrimEnd(); break;
            case "updateDataBA": region[2] = v("infoDBspecs"); break;
            case "updateDataTalairach": region[3] = v("infoWikipedia"); break;
            default: return "Unknown action " + v("action");
        }
        return "Region updated";
    }

    static string Rows(List<string[]> table) =>
        table.Count == 0 ? "0 results" : string.Join("#@#", table.Select(r => string.Join("#;#", r)));

    static int Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8088;
        string file = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "regions.txt");
        new DBmanager(port, file);
        Console.WriteLine("DBmanager on http://127.0.0.1:" + port + "/DBmanager.php");
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }
}
