// Stand-in for NGUI's input camera and its real-time clock: a touch screen where nothing is
// highlighted; the frame time is the engine's frame step.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ControlScheme { Mouse, Touch, Controller }

    public static ControlScheme currentScheme = ControlScheme.Touch;

    public static bool IsHighlighted(GameObject go) { return false; }
}

public class RealTime : MonoBehaviour
{
    public static float deltaTime { get { return Time.deltaTime; } }
}
