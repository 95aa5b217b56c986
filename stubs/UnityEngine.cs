// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI). Unity does not run here: this is
// not Unity, only the part of it that the scripts in src/ use, run frame by frame by a host through
// Engine. It draws nothing; the host prints what the screen would show.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the stand-in: the live objects, frames, keys, contacts and scene loads.
    /// </summary>
    public static class Engine
    {
        /// <summary>Game time of one frame, a power of two so that sums of it stay exact.</summary>
        public const float FrameTime = 1f / 64;
        const float LoadTime = 0.5f;

        /// <summary>The device's network: offline unless the host says online.</summary>
        public static bool online;
        /// <summary>Set by Application.Quit; the host's run ends.</summary>
        public static bool quit;
        /// <summary>Builds the objects of the scene with this build index, as a scene file would.</summary>
        public static Action<int> buildScene;
        /// <summary>Live objects in the order they were made.</summary>
        public static readonly List<GameObject> scene = new List<GameObject>();

        internal static KeyCode? pressed;
        internal static AsyncOperation loading;
        internal static readonly List<(float time, MonoBehaviour owner, string method)> invokes = new List<(float, MonoBehaviour, string)>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();

        /// <summary>
        /// One frame: Start then Update on active behaviours, due Invokes, coroutines and the scene
        /// load. A key given here is down for this frame only.
        /// </summary>
        public static void Frame(KeyCode? key = null)
        {
            pressed = key;
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            foreach (MonoBehaviour behaviour in scene.ToArray().SelectMany(o => o.GetComponents<MonoBehaviour>()))
            {
                if (!behaviour.gameObject.destroyed && behaviour.gameObject.activeInHierarchy && behaviour.enabled)
                {
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        behaviour.Send("Start");
                    }
                    behaviour.Send("Update");
                }
            }
            foreach (var invoke in invokes.Where(i => i.time <= Time.time).ToArray())
            {
                invokes.Remove(invoke);
                if (!invoke.owner.gameObject.destroyed)
                {
                    invoke.owner.Send(invoke.method);
                }
            }
            foreach (var coroutine in coroutines.ToArray())
            {
                GameObject owner = coroutine.owner.gameObject;
                if (owner.destroyed || !owner.activeInHierarchy
                    || (!(coroutine.routine.Current is AsyncOperation wait && !wait.isDone) && !coroutine.routine.MoveNext()))
                {
                    coroutines.Remove(coroutine);
                }
            }
            if (loading != null && (loading.progress = Math.Min(1, loading.progress + FrameTime / LoadTime)) >= 1)
            {
                AsyncOperation done = loading;
                loading = null;
                foreach (GameObject o in scene.Where(o => !o.Root().kept).ToArray())
                {
                    Object.Destroy(o);
                }
                Application.loadedLevel = done.level;
                buildScene(done.level);
                done.isDone = true;
            }
            pressed = null;
        }

        /// <summary>The host reports that mover touched other: a trigger enters, a solid collides.</summary>
        public static void Touch(GameObject mover, Collider other)
        {
            foreach (MonoBehaviour behaviour in mover.GetComponents<MonoBehaviour>())
            {
                if (other.isTrigger)
                {
                    behaviour.Send("OnTriggerEnter", other);
                }
                else
                {
                    behaviour.Send("OnCollisionEnter", new Collision { gameObject = other.gameObject });
                }
            }
        }
    }

    public class Object
    {
        public string name;

        /// <summary>Removes a game object and its children: no more updates, not found.</summary>
        public static void Destroy(GameObject obj)
        {
            foreach (GameObject o in Engine.scene.Where(o => o.IsUnder(obj)).ToArray())
            {
                o.destroyed = true;
                Engine.scene.Remove(o);
            }
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.Root().kept = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool destroyed, kept;
        bool active = true;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Finds a live, active object by name.</summary>
        public static GameObject Find(string name)
        {
            return Engine.scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>Adds a component; a behaviour wakes now if the object is active, else when it is.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            if (component is Transform added)
            {
                added.parent = transform?.parent;
                components.Remove(transform);
                transform = added;
            }
            components.Add(component);
            WakeUp();
            return component;
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public void SetActive(bool value)
        {
            active = value;
            foreach (GameObject o in Engine.scene.Where(o => o.IsUnder(this)).ToArray())
            {
                o.WakeUp();
            }
        }

        internal bool IsUnder(GameObject other)
        {
            return this == other || (transform.parent != null && transform.parent.gameObject.IsUnder(other));
        }

        internal GameObject Root()
        {
            return transform.parent == null ? this : transform.parent.gameObject.Root();
        }

        void WakeUp()
        {
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>().Where(b => !b.awake && activeInHierarchy && !destroyed))
            {
                behaviour.awake = true;
                behaviour.Send("Awake");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        public bool enabled = true;
        internal bool awake, started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((Time.time + time, this, methodName));
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Send(methodName));
        }

        /// <summary>Runs the routine to its first yield now, then a step a frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Engine.coroutines.Add((this, routine));
            }
        }

        /// <summary>Calls a method by name, private or public, as Unity calls its messages.</summary>
        internal object Send(string method, params object[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions;
            return GetType().GetMethod(method, flags)?.Invoke(this, args);
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>The turn so far in degrees, kept as Euler angles.</summary>
        public Vector3 eulerAngles;

        public void Rotate(Vector3 eulers)
        {
            eulerAngles = new Vector3((eulerAngles.x + eulers.x) % 360, (eulerAngles.y + eulers.y) % 360, (eulerAngles.z + eulers.z) % 360);
        }

        /// <summary>The object's red axis: world right turned about z, then x, then y, as Unity orders them.</summary>
        public Vector3 right => Turn(Turn(Turn(new Vector3(1, 0, 0), 2, eulerAngles.z), 0, eulerAngles.x), 1, eulerAngles.y);

        static Vector3 Turn(Vector3 v, int axis, float degrees)
        {
            float[] p = { v.x, v.y, v.z };
            int a = (axis + 1) % 3, b = (axis + 2) % 3;
            double radians = degrees * Math.PI / 180, cos = Math.Cos(radians), sin = Math.Sin(radians);
            (p[a], p[b]) = ((float)(p[a] * cos - p[b] * sin), (float)(p[a] * sin + p[b] * cos));
            return new Vector3(p[0], p[1], p[2]);
        }
    }

    public class RectTransform : Transform
    {
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);

        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Abs(float f) => Math.Abs(f);
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color green => new Color(0, 1, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);

        public override string ToString() => $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})";
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            (this.r, this.g, this.b, this.a) = (r, g, b, a);
        }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    /// <summary>Unity's old particle emitter; here only whether it emits.</summary>
    public class ParticleEmitter : Component
    {
        public bool emit;
    }

    public class AudioSource : Component
    {
        public float volume = 1;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    /// <summary>Art is not here: a sprite is a blank placeholder with a name.</summary>
    public class Sprite : Object
    {
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit: the game closes");
            Engine.quit = true;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL: " + url);
        }

        /// <summary>Loads the scene over LoadTime of game time; then the old scene goes.</summary>
        public static AsyncOperation LoadLevelAsync(int index)
        {
            return Engine.loading = new AsyncOperation { level = index };
        }
    }

    public class AsyncOperation
    {
        internal int level;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.pressed == key;
    }

    /// <summary>A web request that sends nothing off this machine: it fails while the device is offline.</summary>
    public class WWW
    {
        public WWW(string url)
        {
            error = Engine.online ? null : "Cannot resolve destination host";
        }

        public string error { get; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
    }
}
