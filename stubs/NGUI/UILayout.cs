// Stand-ins for NGUI's layout helpers (centre-on-child, panel, grid, scroll bar, drag-scroll,
// anchor): they keep the values the game sets; nothing is laid out or drawn.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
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
