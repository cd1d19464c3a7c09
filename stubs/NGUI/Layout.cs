// Stand-in for the UI kit (NGUI): grids and tables that lay out their children, and scroll views.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class Layout
{
    /// <summary>The children that take a cell, in layout order.</summary>
    internal static List<Transform> Children(Transform parent, bool hideInactive, bool alphabetic)
    {
        var list = new List<Transform>();
        foreach (Transform t in parent)
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        if (alphabetic) list = list.OrderBy(t => t.name, StringComparer.Ordinal).ToList();
        return list;
    }
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    /// <summary>Cells per row (Horizontal) or per column (Vertical); 0 = one line.</summary>
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    /// <summary>Set it to lay the children out in the next Update.</summary>
    public bool repositionNow;

    /// <summary>Puts the i-th child in cell i, from the origin rightwards (then downwards) or downwards (then rightwards).</summary>
    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = Layout.Children(transform, hideInactive, sorting == Sorting.Alphabetic);
        for (int i = 0; i < list.Count; i++)
        {
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            int cell = maxPerLine > 0 ? i % maxPerLine : i;
            int x = arrangement == Arrangement.Horizontal ? cell : line;
            int y = arrangement == Arrangement.Horizontal ? line : cell;
            float z = list[i].localPosition.z;
            list[i].localPosition = new Vector3(x * cellWidth, -y * cellHeight, z);
        }
    }

    void OnEnable() { repositionNow = true; }
    void Start() { Reposition(); }
    void Update() { if (repositionNow) Reposition(); }
}

public class UITable : MonoBehaviour
{
    public enum Direction { Down, Up }
    public enum Sorting { None, Alphabetic }

    /// <summary>Cells per row; 0 = one row.</summary>
    public int columns = 1;
    public Direction direction = Direction.Down;
    public Sorting sorting = Sorting.None;
    /// <summary>Space kept on each side of every cell.</summary>
    public Vector2 padding = Vector2.zero;
    public bool hideInactive = true;
    /// <summary>Set it to lay the children out in the next Update.</summary>
    public bool repositionNow;

    /// <summary>
    /// Lays the children out in rows of `columns`, each sized by the widgets under it: a column is as
    /// wide as its widest child, a row as high as its highest one.
    /// </summary>
    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = Layout.Children(transform, hideInactive, sorting == Sorting.Alphabetic);
        if (list.Count == 0) return;
        int cols = columns > 0 ? columns : list.Count;
        int rows = (list.Count + cols - 1) / cols;
        var min = new Vector2[list.Count];
        var max = new Vector2[list.Count];
        var colWidth = new float[cols];
        var rowHeight = new float[rows];
        for (int i = 0; i < list.Count; i++)
        {
            Bounds(list[i], out min[i], out max[i]);
            colWidth[i % cols] = Math.Max(colWidth[i % cols], max[i].x - min[i].x);
            rowHeight[i / cols] = Math.Max(rowHeight[i / cols], max[i].y - min[i].y);
        }
        float y = 0;
        for (int r = 0; r < rows; r++)
        {
            float x = 0;
            for (int c = 0; c < cols && r * cols + c < list.Count; c++)
            {
                int i = r * cols + c;
                float z = list[i].localPosition.z;
                float px = x + padding.x - min[i].x;
                float py = direction == Direction.Down ? -y - padding.y - max[i].y : y + padding.y - min[i].y;
                list[i].localPosition = new Vector3(px, py, z);
                x += colWidth[c] + 2 * padding.x;
            }
            y += rowHeight[r] + 2 * padding.y;
        }
    }

    /// <summary>The rectangle of the active widgets under a child, in table units relative to the child's position.</summary>
    void Bounds(Transform child, out Vector2 min, out Vector2 max)
    {
        min = max = Vector2.zero;
        bool any = false;
        foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>())
        {
            foreach (Vector3 corner in w.worldCorners)
            {
                Vector3 p = transform.InverseTransformPoint(corner) - child.localPosition;
                if (!any) { min = max = p; any = true; continue; }
                min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
                max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
            }
        }
    }

    void OnEnable() { repositionNow = true; }
    void Start() { Reposition(); }
    void Update() { if (repositionNow) Reposition(); }
}

/// <summary>A scrolled area: its object moves to scroll the content under it. No clip region here.</summary>
public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;

    [SerializeField] bool mHasStart;
    [SerializeField] Vector3 mStartPosition;

    void Awake()
    {
        if (!mHasStart) { mHasStart = true; mStartPosition = transform.localPosition; }
    }

    /// <summary>Scrolls back to where the view started.</summary>
    public void ResetPosition()
    {
        if (mHasStart) transform.localPosition = mStartPosition;
    }

    public void MoveRelative(Vector3 relative) { transform.localPosition += relative; }

    /// <summary>No clip region here, so the content is never out of bounds: nothing moves.</summary>
    public bool RestrictWithinBounds(bool instant) { return false; }

    void OnDragStart() { if (enabled && onDragStarted != null) onDragStarted(); }
    void OnDrag(Vector2 delta) { if (enabled) MoveRelative(delta); }
    void OnDragEnd() { if (enabled && onDragFinished != null) onDragFinished(); }
}
