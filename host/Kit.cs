// The host's scene kit: makes objects, fills a script's plain UI fields with fresh child objects,
// and wires script references that only one object in the scene can satisfy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EngineHost;
using UnityEngine;

namespace Host
{
    /// <summary>A finger's target: the handler a real scene binds to a button, gated by that button.</summary>
    public class Tap : MonoBehaviour
    {
        public Action act;
        public UIButton gate;
        public string[] methods = new string[0];
        public UIButton[] gates = new UIButton[0];

        void OnClick() { if (act != null) act(); }
    }

    public static class Kit
    {
        static readonly Assembly game = typeof(GM).Assembly;
        static readonly Type[] plain = { typeof(UILabel), typeof(UISprite), typeof(UIButtonExtended), typeof(UIButton),
            typeof(TweenAlpha), typeof(TweenPosition), typeof(TweenTransform), typeof(UISpriteAnimation), typeof(Animator),
            typeof(UIPanel), typeof(UIGrid), typeof(UICenterOnChild), typeof(UIScrollBar), typeof(UIDragScrollView),
            typeof(UIAnchor), typeof(Rigidbody), typeof(AudioSource) };

        public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, bool active = true)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            go.SetActive(active);
            return go;
        }

        /// <summary>Adds T and, for the game's own scripts, fills its null plain fields.</summary>
        public static T Add<T>(GameObject go) where T : Component
        {
            var c = go.AddComponent<T>();
            if (typeof(T).Assembly == game) Fill(c);
            return c;
        }

        public static T Make<T>(string name, Transform parent, float x = 0, float y = 0, bool active = true) where T : Component
        {
            return Add<T>(Obj(name, parent, x, y, active));
        }

        public static BoxCollider Box(GameObject go, float w, float h, string tag, bool body = false, float cx = 0, float cy = 0)
        {
            var box = go.AddComponent<BoxCollider>();
            box.size = new Vector3(w, h, 1);
            box.center = new Vector3(cx, cy, 0);
            go.tag = tag;
            if (body) go.AddComponent<Rigidbody>().isKinematic = true;
            return box;
        }

        public static Tap Tap(GameObject go, Action act, UIButton gate = null)
        {
            var t = go.GetComponent<Tap>() ?? go.AddComponent<Tap>();
            t.act = act;
            t.gate = gate;
            return t;
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            return t.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.DeclaringType.Assembly == game);
        }

        /// <summary>Like a saved Unity scene: no null arrays, lists or strings; plain UI fields get children.</summary>
        public static void Fill(Component c)
        {
            foreach (var f in Fields(c.GetType()))
            {
                var v = f.GetValue(c);
                var t = f.FieldType;
                if (t == typeof(string)) { if (v == null) f.SetValue(c, ""); }
                else if (t.IsArray)
                {
                    var e = t.GetElementType();
                    if (v == null) f.SetValue(c, Array.CreateInstance(e, 0));
                    else if (IsPlain(e)) { var a = (Array)v; for (int i = 0; i < a.Length; i++) if (a.GetValue(i) == null) a.SetValue(Child(c, f.Name + i, e), i); }
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) { if (v == null) f.SetValue(c, Activator.CreateInstance(t)); }
                else if (v == null && IsPlain(t)) f.SetValue(c, Child(c, f.Name, t));
            }
        }

        static bool IsPlain(Type t) { return t == typeof(GameObject) || t == typeof(Transform) || plain.Contains(t); }

        static object Child(Component owner, string name, Type t)
        {
            var go = Obj(name, owner.transform);
            if (t == typeof(GameObject)) return go;
            if (t == typeof(Transform)) return go.transform;
            return go.AddComponent(t);
        }

        /// <summary>Points every still-empty field of a game script at the one component of that type in
        /// the scene, where there is exactly one.</summary>
        public static void Wire()
        {
            var all = Loop.FindAll<MonoBehaviour>();
            var byType = new Dictionary<Type, List<MonoBehaviour>>();
            foreach (var c in all.Where(c => c.GetType().Assembly == game))
                foreach (var f in Fields(c.GetType()))
                {
                    if (!typeof(MonoBehaviour).IsAssignableFrom(f.FieldType) || (UnityEngine.Object)f.GetValue(c) != null) continue;
                    if (!byType.TryGetValue(f.FieldType, out var found))
                        byType[f.FieldType] = found = all.Where(x => f.FieldType.IsInstanceOfType(x)).ToList();
                    if (found.Count == 1) f.SetValue(c, found[0]);
                }
        }
    }
}
