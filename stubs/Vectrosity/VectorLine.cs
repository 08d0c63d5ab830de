// Stand-in for Vectrosity, the line-drawing library with which the scripts draw graph edges,
// plot axes and query lines. Only the members the scripts call are here. It draws nothing: each
// VectorLine keeps the points, colours and widths it was given and counts its Draw/Draw3D calls.
// Each line also gets a GameObject named after it (with a RectTransform, which BrainVasculature
// asks for, and a LineRecord component), so the player's `dump` lists the lines that exist.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    /// <summary>Continuous joins each point to the next; Discrete takes the points in pairs.</summary>
    public enum LineType { Continuous, Discrete }
    public enum Joins { None, Fill }

    public class VectorLine
    {
        public string name { get; }
        /// <summary>The caller's own list, not a copy: scripts move the points and then call Draw.</summary>
        public List<Vector3> points3D { get; }
        public List<Vector2> points2D { get; }
        public Material material { get; }
        public LineType lineType { get; }
        public Joins joins { get; }
        public float lineWidth { get; private set; }
        public Color32 color { get; private set; } = Color.white;
        /// <summary>Per-segment colours and widths set with SetColor/SetWidth; unset segments use color and lineWidth.</summary>
        public List<Color32> segmentColors { get; } = new List<Color32>();
        public List<float> segmentWidths { get; } = new List<float>();
        public int drawCount { get; private set; }
        public bool drawnIn3D { get; private set; }
        public bool destroyed { get; private set; }
        public GameObject gameObject { get; }

        public VectorLine(string name, List<Vector3> points, Material material, float width,
            LineType lineType = LineType.Discrete, Joins joins = Joins.None)
            : this(name, material, width, lineType, joins) { points3D = points; }

        public VectorLine(string name, List<Vector2> points, Material material, float width,
            LineType lineType = LineType.Discrete, Joins joins = Joins.None)
            : this(name, material, width, lineType, joins) { points2D = points; }

        VectorLine(string name, Material material, float width, LineType lineType, Joins joins)
        {
            this.name = name;
            this.material = material;
            lineWidth = width;
            this.lineType = lineType;
            this.joins = joins;
            gameObject = new GameObject(name, typeof(RectTransform));
            gameObject.AddComponent<LineRecord>().line = this;
        }

        public int pointCount => points3D?.Count ?? points2D?.Count ?? 0;

        public int GetSegmentNumber() =>
            lineType == LineType.Discrete ? pointCount / 2 : System.Math.Max(0, pointCount - 1);

        public void SetColor(Color32 c)
        {
            color = c;
            segmentColors.Clear();
        }

        public void SetColor(Color32 c, int segment)
        {
            while (segmentColors.Count <= segment) segmentColors.Add(color);
            segmentColors[segment] = c;
        }

        public void SetWidth(float width, int segment)
        {
            while (segmentWidths.Count <= segment) segmentWidths.Add(lineWidth);
            segmentWidths[segment] = width;
        }

        /// <summary>Draws the line in screen space; here it only counts.</summary>
        public void Draw() => Record(false);

        /// <summary>Draws the line in the world; here it only counts.</summary>
        public void Draw3D() => Record(true);

        void Record(bool in3D)
        {
            if (destroyed) return;
            drawCount++;
            drawnIn3D = in3D;
        }

        public static void Destroy(ref VectorLine line)
        {
            if (line == null) return;
            line.destroyed = true;
            Object.Destroy(line.gameObject);
            line = null;
        }

        /// <summary>Destroys the line and the given GameObject as well.</summary>
        public static void Destroy(ref VectorLine line, GameObject go)
        {
            Destroy(ref line);
            if (go != null) Object.Destroy(go);
        }

        /// <summary>Destroys every line in the list; the list itself is left for the caller to clear.</summary>
        public static void Destroy(List<VectorLine> lines)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                VectorLine l = lines[i];
                Destroy(ref l);
            }
        }

        public override string ToString() =>
            name + ": " + pointCount + " points, " + GetSegmentNumber() + " " + lineType + " segments, width " + lineWidth
            + ", drawn " + drawCount + (drawnIn3D ? " times in 3D" : " times");
    }

    /// <summary>Sits on a line's GameObject and points back to the line.</summary>
    public class LineRecord : Component
    {
        public VectorLine line;
        public override string ToString() => line?.ToString() ?? base.ToString();
    }
}
