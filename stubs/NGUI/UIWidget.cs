// Stand-in for NGUI's widgets (base widget, label, sprites): they keep the values the game sets
// (text, sprite name, fill, flip, colour, depth); nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = string.Empty;
    [SerializeField] Font mFont;

    public string text
    {
        get { return mText; }
        set { mText = value; }
    }

    public Font trueTypeFont
    {
        get { return mFont; }
        set { mFont = value; }
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    [SerializeField] float mFillAmount = 1f;
    [SerializeField] Flip mFlip = Flip.Nothing;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = System.Math.Clamp(value, 0f, 1f); }
    }

    public Flip flip
    {
        get { return mFlip; }
        set { mFlip = value; }
    }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] string mSpriteName = string.Empty;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}
