// Stand-in for the UI kit's window manager: a window is an object with an id; showing or hiding
// it activates or deactivates its GameObject. Windows are found among all loaded components,
// inactive ones included.
using UnityEngine;

public class UIWindow : MonoBehaviour
{
    public enum WindowID { NeedCash = 13, Menu = 12 }

    public int windowId;

    public static UIWindow GetWindow(int id)
    {
        foreach (UIWindow window in EngineHost.Loop.FindAll<UIWindow>())
            if (window != null && window.windowId == id) return window;
        return null;
    }

    public static UIWindow GetWindow(WindowID id) { return GetWindow((int)id); }

    public void ShowAlternative() { gameObject.SetActive(true); }

    public void HideAlternative() { gameObject.SetActive(false); }
}
