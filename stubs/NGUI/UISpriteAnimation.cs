// Stand-in for NGUI's sprite animation: keeps the frame-name prefix; no frames are shown.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    public string namePrefix = string.Empty;
}
