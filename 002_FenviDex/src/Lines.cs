using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug line drawer of the battle scenes (hit capsules, slashes, paths). A line is named by an id:
/// Lock(id, ...) starts that line afresh with a colour and width and makes it current, Add appends
/// points to the current line, Unlock closes it. Every line is drawn as connected segments each
/// frame while this object is active. The one instance lives in the scene and is reached through
/// single.
/// </summary>
public class Lines : MonoBehaviour
{
    public static Lines single;

    class Line
    {
        public Color color;
        public float width;
        public List<Vector3> points = new List<Vector3>();
    }

    Dictionary<string, Line> lines = new Dictionary<string, Line>();
    Line current;

    void Awake()
    {
        single = this;
    }

    void OnDestroy()
    {
        if (single == this)
            single = null;
    }

    public void Lock(string id, Color col, float width = 0.015f)
    {
        Line line;
        if (!lines.TryGetValue(id, out line))
        {
            line = new Line();
            lines.Add(id, line);
        }
        line.color = col;
        line.width = width;
        line.points.Clear();
        current = line;
    }

    /// <summary>Adds a point to the current line; without a locked line the point is dropped.</summary>
    public void Add(Vector3 pos)
    {
        if (current != null)
            current.points.Add(pos);
    }

    public void Unlock()
    {
        current = null;
    }

    void Update()
    {
        foreach (var line in lines.Values)
        {
            for (int i = 1; i < line.points.Count; i++)
                Debug.DrawLine(line.points[i - 1], line.points[i], line.color);
        }
    }
}
