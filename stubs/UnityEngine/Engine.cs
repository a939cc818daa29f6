// Stand-in for the Unity engine, not Unity itself: only the members the game's scripts call,
// plus Frame.Step, which the example calls once a frame as Unity's player loop would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        /// <summary>
        /// Unity delays destruction to the end of the frame; this stub marks the object and its
        /// components destroyed at once.
        /// </summary>
        public static void Destroy(Object o)
        {
            o.destroyed = true;
            if (o is GameObject g) { g.comps.ForEach(c => c.destroyed = true); GameObject.all.Remove(g); }
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new();
        internal List<Component> comps = new();
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;

        public GameObject() { transform = AddComponent<Transform>(); all.Add(this); }
        /// <summary>
        /// Only sets the flag here; Unity also sends OnEnable or OnDisable to the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            comps.Add(c);
            return c;
        }

        internal void Send(string message, params object[] args)
        {
            foreach (var b in comps.OfType<MonoBehaviour>().ToArray()) b.Call(message, args);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component { public Vector3 position; }
    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal static List<(MonoBehaviour b, string method, float at)> invokes = new();
        internal bool awoke, started;

        public void Invoke(string method, float seconds) => invokes.Add((this, method, Time.time + seconds));

        // Messages are private methods found by name; a behaviour without one is skipped.
        internal void Call(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public static class Frame
    {
        static IEnumerable<MonoBehaviour> Live() => GameObject.all.ToArray()
            .Where(o => o.activeSelf && !o.destroyed).SelectMany(o => o.comps.OfType<MonoBehaviour>().ToArray());

        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            // Awake runs here at the next Frame.Step, while Unity calls it as soon as the object
            // is created.
            foreach (var b in Live()) if (!b.awoke) { b.awoke = true; b.Call("Awake"); }
            foreach (var b in Live()) if (!b.started) { b.started = true; b.Call("Start"); }
            Physics2D.Simulate();
            foreach (var b in Live()) b.Call("Update");
            foreach (var b in Live()) b.Call("LateUpdate");
            foreach (var i in MonoBehaviour.invokes.Where(i => i.at <= Time.time).ToArray())
            {
                MonoBehaviour.invokes.Remove(i);
                if (!i.b.destroyed) i.b.Call(i.method);
            }
            Input.keyDown = null;
            Input.mouseDown = false;
        }
    }

    public class Collider2D : Behaviour { public bool isTrigger; }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public class Collision2D { public GameObject gameObject; }
    public struct RaycastHit2D { public Collider2D collider; }

    public struct Ray { public Vector3 origin, direction; }

    public static class Physics2D
    {
        static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new();

        static List<CircleCollider2D> Colliders() =>
            GameObject.all.Where(o => o.activeSelf).SelectMany(o => o.comps.OfType<CircleCollider2D>()).ToList();

        static bool Inside(Vector3 p, CircleCollider2D c, float r) =>
            ((Vector2)p - (Vector2)c.transform.position).magnitude < c.radius + r;

        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance) => Colliders().Where(c =>
        {
            float t = (c.transform.position.z - ray.origin.z) / ray.direction.z;
            return t >= 0 && t <= distance && Inside(ray.origin + ray.direction * t, c, 0);
        }).Select(c => new RaycastHit2D { collider = c }).ToArray();

        // A pair with no trigger collides; the others trigger.
        static void Both(string message, CircleCollider2D a, CircleCollider2D b)
        {
            bool collision = !a.isTrigger && !b.isTrigger;
            a.gameObject.Send(message, collision ? new Collision2D { gameObject = b.gameObject } : b);
            b.gameObject.Send(message, collision ? new Collision2D { gameObject = a.gameObject } : a);
        }

        // The 2D messages for circles of two objects that begin or stop overlapping.
        internal static void Simulate()
        {
            var cs = Colliders();
            var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    var (a, b) = (cs[i], cs[j]);
                    // Unity sends contact messages only when one of the objects has a Rigidbody2D;
                    // here any two circles on different objects qualify.
                    if (a.gameObject == b.gameObject || !Inside(a.transform.position, b, a.radius)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) Both(a.isTrigger || b.isTrigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", a, b);
                }
            // Unlike Unity, no Stay messages and no OnCollisionExit2D are ever sent.
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)) && a != null && b != null && (a.isTrigger || b.isTrigger)) Both("OnTriggerExit2D", a, b);
            touching = now;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// Fixed here; Unity takes them from the screen.
        /// </summary>
        public int pixelWidth = 800, pixelHeight = 600;

        // Orthographic, looking along +z: the ray starts at the world point under the pixel.
        public Ray ScreenPointToRay(Vector3 pixel)
        {
            float unit = 2 * orthographicSize / pixelHeight;
            var p = transform.position;
            var origin = new Vector3(p.x + (pixel.x - pixelWidth / 2f) * unit, p.y + (pixel.y - pixelHeight / 2f) * unit, p.z);
            return new Ray { origin = origin, direction = new Vector3(0, 0, 1) };
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> values = new();
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetBool(string name, bool value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out var v) ? (float)v : 0;
        public bool GetBool(string name) => values.TryGetValue(name, out var v) && (bool)v;
    }

    public static class Time { public static float time, deltaTime, timeScale = 1; }

    // This frame's input, set by the example and cleared at the frame's end.
    public static class Input
    {
        public static string keyDown;
        public static bool mouseDown;
        public static Vector3 mousePosition;
        public static bool GetKeyDown(string name) => name == keyDown;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }

    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

    public static class Application
    {
        public static bool isPlaying = true;
        public static void Quit() => isPlaying = false;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }

    public static class SceneManager
    {
        // The build's scenes, registered by the example under their index.
        public static Dictionary<int, Action> scenes = new();
        static int active;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        /// <summary>
        /// The old scene is destroyed and the new one built within this call; Unity finishes the
        /// load at the next frame.
        /// </summary>
        public static void LoadScene(int index)
        {
            foreach (var o in GameObject.all.ToArray()) Object.Destroy(o);
            active = index;
            scenes[index]();
        }
    }
}
