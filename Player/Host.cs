// The player's frame loop and its commands. It feeds Input and IMGUI's events, runs the engine
// stand-in's frames, and prints each Debug.Log line and what OnGUI draws whenever that changes.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

public class Host
{
    /// <summary>
    /// Print locks this writer, so lines from Debug.Log on other threads and from the frame loop
    /// never interleave.
    /// </summary>
    readonly TextWriter output;
    readonly bool realTime;
    string lastGui = "";
    /// <summary>
    /// The number of frames still to run without taking a command, set by the frames command.
    /// </summary>
    int holdFrames;
    /// <summary>
    /// The game time until which commands wait, set by wait; -1 lies before any game time, so
    /// nothing is held at the start.
    /// </summary>
    float holdUntil = -1;

    public Host(TextWriter output, bool realTime)
    {
        this.output = output;
        this.realTime = realTime;
        Engine.Log = Print;
        // Without real time, every frame lasts 1/60 s, so a run is repeatable.
        Engine.FixedDeltaTime = realTime ? 0 : 1f / 60;
    }

    /// <summary>One line of output. Debug.Log calls this from any thread; the lock on the writer keeps its text whole for a reader who takes the same lock.</summary>
    void Print(string line)
    {
        lock (output) output.WriteLine(line);
    }

    /// <summary>Runs frames, one command a frame, until quit or the end of the commands.</summary>
    public void Run(TextReader input)
    {
        // A background thread reads the commands into this queue, so a real-time frame loop never
        // blocks on input, and the thread does not keep the process alive.
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string l;
            while ((l = input.ReadLine()) != null) lines.Add(l);
            // Marks the end of the input, so the loop can stop once the queue is also empty.
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        while (!Engine.QuitRequested)
        {
            // This is tested before the decrement. After "frames 3" the next three frames run with
            // holdFrames at 3, 2 and 1, and the fourth takes a command.
            bool holding = holdFrames > 0 || UnityEngine.Time.time < holdUntil;
            if (holdFrames > 0) holdFrames--;
            if (!holding)
            {
                // Without real time, the frames wait for the next command, so a run is repeatable.
                if (realTime ? lines.TryTake(out string line) : lines.TryTake(out line, -1)) Execute(line);
                else if (lines.IsAddingCompleted) break;
            }
            // A frame runs whether or not a command was taken, so holds and idle real-time frames
            // still advance the engine.
            Frame();
        }
        Engine.Quit();
    }

    void Frame()
    {
        DateTime start = DateTime.UtcNow;
        Engine.Frame();
        // Every GUI draw call of this frame, one indented line each, is compared with the last
        // frame's text, so only changes are printed.
        string gui = string.Join(Environment.NewLine, Engine.GuiDraws.Select(d => "  " + d));
        if (gui != lastGui)
        {
            // "(nothing)" marks a frame where the GUI drew nothing after drawing something.
            Print("[gui] frame " + UnityEngine.Time.frameCount + (gui.Length == 0 ? " (nothing)" : ""));
            if (gui.Length > 0) Print(gui);
            lastGui = gui;
        }
        if (realTime)
        {
            // Pads each frame to 1/60 s; a frame that took longer gets no sleep.
            TimeSpan left = TimeSpan.FromSeconds(1 / 60.0) - (DateTime.UtcNow - start);
            if (left > TimeSpan.Zero) Thread.Sleep(left);
        }
    }

    /// <summary>One player command; its effect is seen by the next frame.</summary>
    public void Execute(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        // The text after the command word, keeping its inner spaces, for click, text, type and
        // dump.
        string rest = line.Trim().Substring(w[0].Length).Trim();
        try
        {
            switch (w[0])
            {
                case "key": Input.Tap(Input.ParseKey(w[1])); break;
                case "hold": Input.Press(Input.ParseKey(w[1])); break;
                case "release": Input.Release(Input.ParseKey(w[1])); break;
                case "mouse": Input.SetMouse(F(w[1]), F(w[2])); break;
                case "button": Input.SetButton(int.Parse(w[1]), w[2] == "down"); break;
                case "axis": Input.SetAxis(w[1], F(w[2])); break;
                case "click": GUI.Click(rest); break;
                case "text": GUI.Type(rest); break;
                case "send":
                    GameObject target = FindAny(w[1]);
                    if (target == null) Print("no object " + w[1]);
                    else target.SendMessage(w[2], w.Length == 6 && w.Skip(3).All(IsNumber) ? (object)new Vector3(F(w[3]), F(w[4]), F(w[5]))
                        : w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
                    break;
                case "type":
                    var field = FindAny(w[1])?.GetComponent<UnityEngine.UI.InputField>();
                    if (field == null) Print("no input field " + w[1]);
                    else { field.text = rest.Substring(w[1].Length).Trim(); field.onEndEdit.Invoke(field.text); }
                    break;
                case "move":
                    GameObject moved = FindAny(w[1]);
                    if (moved == null) Print("no object " + w[1]);
                    else moved.transform.position = new Vector3(F(w[2]), F(w[3]), F(w[4]));
                    break;
                case "frames": holdFrames = int.Parse(w[1]); break;
                // Game seconds counted from this frame's time; commands wait until then while
                // frames keep running.
                case "wait": holdUntil = UnityEngine.Time.time + F(w[1]); break;
                case "dump": Dump(w.Length > 1 ? rest : null); break;
                case "quit": Application.Quit(); break;
                default: Print("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Print("bad command: " + line + " (" + e.Message + ")");
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same under any locale.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    static bool IsNumber(string s) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _);

    /// <summary>An object by name or path, active or not.</summary>
    static GameObject FindAny(string name) =>
        GameObject.Find(name) ?? Engine.Objects.FirstOrDefault(g => g.name == name);

    void Dump(string name)
    {
        if (name != null)
        {
            GameObject g = FindAny(name);
            if (g == null) Print("no object " + name);
            else Dump(g.transform, 0);
            return;
        }
        // With no name, every root object is dumped. ToList takes the roots before any printing.
        foreach (GameObject g in Engine.Objects.Where(o => o.transform.parent == null).ToList()) Dump(g.transform, 0);
    }

    void Dump(UnityEngine.Transform t, int depth)
    {
        GameObject g = t.gameObject;
        // The first component is skipped, since the transform's position is printed instead.
        string comps = string.Join(", ", g.GetComponents<Component>().Skip(1).Select(Describe));
        Print(new string(' ', depth * 2) + g.name + (g.activeSelf ? "" : " (inactive)") + " " + t.position + (comps.Length > 0 ? " [" + comps + "]" : ""));
        // Each child is indented two more spaces than its parent.
        foreach (UnityEngine.Transform c in t) Dump(c, depth + 1);
    }

    /// <summary>
    /// The checks are independent, so a component matching several types gets each detail appended
    /// in turn.
    /// </summary>
    static string Describe(Component c)
    {
        string s = c.GetType().Name;
        if (c is Behaviour b && !b.enabled) s += " (disabled)";
        if (c is Renderer r) s += " " + r.material?.color + (r.enabled ? "" : " (hidden)");
        if (c is MeshFilter mf && !string.IsNullOrEmpty(mf.sharedMesh?.name)) s += " " + mf.sharedMesh.name;
        if (c is Vectrosity.LineRecord l && l.line.material != null) s += " " + l.line.material.color;
        if (c is TextMesh tm) s += " \"" + tm.text + "\" " + tm.color;
        if (c is UnityEngine.UI.Text tx) s += " \"" + tx.text + "\"";
        if (c is AudioSource a) s += " " + a.clip?.name + " volume " + a.volume + (a.isPlaying ? " playing" : "");
        if (c is UnityEngine.UI.InputField f) s += " \"" + f.text + "\"";
        if (c is SpriteRenderer sr) s += " sprite " + sr.color;
        return s;
    }
}
