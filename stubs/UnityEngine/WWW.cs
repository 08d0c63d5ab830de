// Stand-in for the Unity engine's WWW (UnityEngine.dll), which does not run here: a real HTTP GET
// made on a background thread; a coroutine that yields it resumes when it is done.
using System;
using System.Net;
using System.Threading;

namespace UnityEngine
{
    public class WWW : YieldInstruction, IDisposable
    {
        volatile bool done;
        public string url { get; }
        public string text { get; private set; } = "";
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public bool isDone => done;

        public WWW(string url)
        {
            this.url = url;
            new Thread(() =>
            {
                try
                {
                    using (var client = new WebClient())
                    {
                        bytes = client.DownloadData(url);
                        text = System.Text.Encoding.UTF8.GetString(bytes);
                    }
                }
                catch (Exception e) { error = e.Message; }
                done = true;
            }) { IsBackground = true }.Start();
        }

        public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "").Replace("%20", "+");
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString((s ?? "").Replace("+", " "));
        public void Dispose() { }
    }
}
