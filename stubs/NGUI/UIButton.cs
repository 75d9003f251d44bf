// Stand-in for NGUI's button colouring and button: keeps the colours, the state and the
// enabled flag; taps reach the game through the host, not through this class.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public Color disabledColor = Color.white;
    public Color pressed = Color.white;
    [SerializeField] Color mDefaultColor = Color.white;
    [SerializeField] State mState = State.Normal;

    public Color defaultColor
    {
        get { return mDefaultColor; }
        set { mDefaultColor = value; }
    }

    public State state { get { return mState; } }

    public virtual void SetState(State state, bool instant)
    {
        mState = state;
    }
}

public class UIButton : UIButtonColor
{
    [SerializeField] bool mIsEnabled = true;

    public bool isEnabled
    {
        get { return mIsEnabled; }
        set
        {
            mIsEnabled = value;
            SetState(value ? State.Normal : State.Disabled, true);
        }
    }
}
