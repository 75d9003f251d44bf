// Stand-in for the Unity engine's built-in components: plain trigger physics, animator parameters,
// audio sources, textures, fonts and coroutine yields. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using EngineHost;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool _enabled = true;
        public bool enabled { get { return _enabled; } set { _enabled = value; } }
        public bool isTrigger = true;
    }

    /// <summary>An axis-aligned box; center and size are in the object's local units.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>The box in world units.</summary>
        internal (float x0, float x1, float y0, float y1) Extent()
        {
            var s = transform.lossyScale;
            var c = transform.position + Vector3.Scale(s, center);
            float hx = Math.Abs(s.x * size.x) / 2, hy = Math.Abs(s.y * size.y) / 2;
            return (c.x - hx, c.x + hx, c.y - hy, c.y + hy);
        }
    }

    /// <summary>Moves its object by velocity (world units per second) every fixed step.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; }
        public bool isKinematic;
    }

    /// <summary>Keeps bool parameters and speed. When a bool turns true, onStateFinished(name) runs
    /// stateLength seconds later: that is where a scene binds a call to the end of an animation.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed = 1f;
        public float stateLength = 1f;
        public Action<string> onStateFinished;

        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            bools[name] = value;
            if (value && !was && onStateFinished != null)
            {
                var call = onStateFinished;
                Loop.Later(() => { if (this != null) call(name); }, stateLength);
            }
        }

        public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Plays nothing; remembers what would be heard, unless muted.</summary>
    public class AudioSource : Behaviour
    {
        public bool mute;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public string lastPlayed { get; private set; }

        public void Play() { isPlaying = true; if (!mute && clip != null) lastPlayed = clip.name; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { if (!mute && c != null) lastPlayed = c.name; }
    }

    public enum TextureFormat { RGB24, RGBA32 }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal System.Collections.IEnumerator Routine;
        internal MonoBehaviour Owner;
        internal bool Done;
        internal int WaitFrame;
        internal float WaitUntil;
        internal bool EndOfFrame;
        internal Coroutine WaitFor;
    }
}
