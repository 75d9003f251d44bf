// Stand-ins for NGUI's layout helpers: a clipped panel scrolls vertically, centre-on-child recentres
// it; grid, scroll bar, drag-scroll and anchor keep the values the game sets. Nothing is drawn.
using System;
using UnityEngine;

/// <summary>Whenever it is enabled, scrolls the clipped panel above it so that its active child
/// nearest to the clip's centre sits at that centre.</summary>
public class UICenterOnChild : MonoBehaviour
{
    void OnEnable()
    {
        var panel = UIPanel.Above(transform);
        if (panel == null) return;
        var clip = panel.Clip();
        float centre = (clip.y0 + clip.y1) / 2;
        Transform nearest = null;
        foreach (Transform child in transform)
            if (child.gameObject.activeInHierarchy && (nearest == null || Math.Abs(child.position.y - centre) < Math.Abs(nearest.position.y - centre)))
                nearest = child;
        if (nearest != null) panel.Scroll(centre - nearest.position.y);
    }
}

/// <summary>A panel with a clip size (width, height in its own units; zero clips nothing) clips its
/// children to that box around clipOffset. Scrolling moves the panel and its clip offset the other
/// way, so the clip stays in place while the content moves; like a scroll view it keeps its content
/// (the boxes under it without a Rigidbody) filling the clip, the top first.</summary>
public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
    public Vector2 clipSize;

    /// <summary>The clipped panel an object sits in, or null.</summary>
    public static UIPanel Above(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            var panel = t.GetComponent<UIPanel>();
            if (panel != null && panel.clipSize.x > 0 && panel.clipSize.y > 0) return panel;
        }
        return null;
    }

    /// <summary>The clip box in world units.</summary>
    public (float x0, float x1, float y0, float y1) Clip()
    {
        var s = transform.lossyScale;
        var c = transform.position + Vector3.Scale(s, new Vector3(clipOffset.x, clipOffset.y, 0));
        float hx = Math.Abs(s.x * clipSize.x) / 2, hy = Math.Abs(s.y * clipSize.y) / 2;
        return (c.x - hx, c.x + hx, c.y - hy, c.y + hy);
    }

    /// <summary>Active, and inside the clip of its panel if it sits in one: its box, or its position.</summary>
    public static bool InView(GameObject go)
    {
        if (!go.activeInHierarchy) return false;
        var panel = Above(go.transform);
        if (panel == null) return true;
        var box = go.GetComponent<BoxCollider>();
        var p = go.transform.position;
        var (x0, x1, y0, y1) = box != null ? box.Extent() : (p.x, p.x, p.y, p.y);
        var c = panel.Clip();
        return x0 <= c.x1 && x1 >= c.x0 && y0 <= c.y1 && y1 >= c.y0;
    }

    /// <summary>Moves the content up by dy world units, as far as the content allows.</summary>
    public void Scroll(float dy)
    {
        var c = Clip();
        float top = float.MinValue, bottom = float.MaxValue;
        foreach (var box in GetComponentsInChildren<BoxCollider>())
            if (box.enabled && box.GetComponent<Rigidbody>() == null)
            {
                var e = box.Extent();
                top = Math.Max(top, e.y1);
                bottom = Math.Min(bottom, e.y0);
            }
        if (top >= bottom) dy = top - bottom <= c.y1 - c.y0 ? c.y1 - top : Math.Clamp(dy, c.y1 - top, c.y0 - bottom);
        transform.position = transform.position + new Vector3(0, dy, 0);
        clipOffset.y -= dy / transform.lossyScale.y;
    }
}

public class UIGrid : MonoBehaviour
{
    // Children keep the positions the scene gave them.
    public void Reposition() { }
}

public class UIScrollBar : MonoBehaviour
{
    [SerializeField] float mValue;

    public float value
    {
        get { return mValue; }
        set { mValue = System.Math.Clamp(value, 0f, 1f); }
    }
}

public class UIDragScrollView : MonoBehaviour { }

public class UIAnchor : MonoBehaviour { }
