// A plain stand-in for the Unity engine, not the engine itself: only the members that src/, the
// example and the tests call. There is no renderer, physics or animation here; scenes, assets and
// the values of the inspector are the host's (the example), and PlayerLoop.Frame plays the frames.
// A Transform's position and rotation are its own, not combined with its parent's, and a
// Quaternion is kept as Euler angles in degrees from 0 to 360.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Copies the object, its children and their components (fields copied, not yet started)
        // into the scene, the copy's root at position; then Awake runs on the copies.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only GameObjects can be copied here. Unity's Instantiate also accepts a component
            // and copies its whole object.
            var source = (GameObject)original;
            var woken = new List<MonoBehaviour>();
            GameObject copy = Copy(source, null, position - source.transform.position, woken);
            copy.name = source.name + "(Clone)";
            copy.transform.rotation = rotation;
            foreach (MonoBehaviour m in woken) PlayerLoop.Call(m, "Awake");
            return copy;
        }

        static GameObject Copy(GameObject source, Transform parent, Vector3 shift, List<MonoBehaviour> woken)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            copy.transform.position = source.transform.position + shift;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.parent = parent;
            foreach (Component c in source.components.Skip(1))
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                copy.components.Add(k);
                if (k is MonoBehaviour m)
                {
                    m.started = false;
                    m.routines = new List<MonoBehaviour.Routine>();
                    woken.Add(m);
                }
            }
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, copy.transform, shift, woken);
            return copy;
        }

        // Takes a GameObject and its children out of the scene.
        public static void Destroy(Object obj)
        {
            // Passing a component throws here, because of the cast, and removal happens at once.
            // Unity destroys just that component, and only after the current frame's update.
            var go = (GameObject)obj;
            go.transform.parent = null;
            Remove(go, true);
        }

        internal static void Remove(GameObject go, bool destroy)
        {
            GameObject.scene.Remove(go);
            go.destroyed = destroy;
            foreach (Component c in go.components) c.destroyed = destroy;
            foreach (Transform child in go.transform.children) Remove(child.gameObject, destroy);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            scene.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only flips the flag. Unlike Unity, no OnEnable or OnDisable is called.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            // Awake runs at once even when the object is inactive. Unity waits until an inactive
            // object becomes active.
            PlayerLoop.Call(c, "Awake");
            return c;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            GetComponents<T>().Concat(transform.children.Where(t => t.gameObject.active)
                .SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

        IEnumerable<T> GetComponents<T>() => components.OfType<T>();

        public void SendMessage(string methodName, object value)
        {
            // A message with no receiver does nothing here, while Unity's default SendMessage logs
            // an error.
            foreach (MonoBehaviour m in GetComponents<MonoBehaviour>().ToList()) PlayerLoop.Call(m, methodName, value);
        }

        // "a/b" is the object b whose parent is named a; inactive objects are not found.
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            string own = path[path.Length - 1];
            return scene.FirstOrDefault(g => g.activeInHierarchy && g.name == own
                && (path.Length == 1 || (g.transform.parent != null && g.transform.parent.name == path[0])));
        }

        public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }

        public Vector3 localEulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// Only direct children are matched, by exact name, so a path such as a/b gives null.
        /// Unity's Transform.Find follows such paths.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(t => t.name == childName);

        // Turns the forward axis (z) toward the point.
        public void LookAt(Vector3 point)
        {
            Vector3 d = point - position;
            double pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z));
            rotation = Quaternion.Euler((float)(pitch * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }
    }

    public class MonoBehaviour : Component
    {
        internal class Routine
        {
            public IEnumerator steps;
            public float resumeAt;
            public int frame;
        }

        internal bool started;
        internal List<Routine> routines = new List<Routine>();

        public bool enabled = true;

        // Runs the coroutine to its first yield at once.
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { steps = routine };
            // Returns nothing here, unlike Unity, which returns a Coroutine.
            if (Step(r)) routines.Add(r);
        }

        internal static bool Step(Routine r)
        {
            if (!r.steps.MoveNext()) return false;
            r.frame = PlayerLoop.frame;
            r.resumeAt = Time.time + ((r.steps.Current as WaitForSeconds)?.seconds ?? 0f);
            return true;
        }
    }

    // One frame of the engine: Start, Update, coroutines, OnAnimatorIK, LateUpdate, in that order,
    // over the enabled MonoBehaviours of active objects in the scene.
    public static class PlayerLoop
    {
        internal static int frame;

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (MonoBehaviour m in Live().Where(m => !m.started))
            {
                m.started = true;
                if (Call(m, "Start") is IEnumerator routine) m.StartCoroutine(routine);
            }
            foreach (MonoBehaviour m in Live().Where(m => m.started)) Call(m, "Update");
            foreach (MonoBehaviour m in Live())
                foreach (MonoBehaviour.Routine r in m.routines.ToList())
                    if (r.frame < frame && Time.time >= r.resumeAt && !MonoBehaviour.Step(r)) m.routines.Remove(r);
            foreach (MonoBehaviour m in Live().Where(m => m.started && m.GetComponent<Animator>() != null)) Call(m, "OnAnimatorIK", 0);
            foreach (MonoBehaviour m in Live().Where(m => m.started)) Call(m, "LateUpdate");
            Time.time += deltaTime;
            frame++;
        }

        // Unloads the scene, as loading another one does, and starts the clock again.
        public static void NewScene()
        {
            foreach (GameObject g in GameObject.scene.ToList()) Object.Remove(g, true);
            Time.time = 0;
        }

        static List<MonoBehaviour> Live() => GameObject.scene.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.enabled).ToList();

        // Calls a script's message method, private ones too, if it has one.
        internal static object Call(object target, string method, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }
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

        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        Vector3 euler;

        public Vector3 eulerAngles
        {
            get => euler;
            set => euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        public static Quaternion identity => new Quaternion();

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };

        static float Wrap(float angle)
        {
            angle %= 360f;
            return angle < 0 ? angle + 360f : Math.Abs(angle);
        }

        public override string ToString() => euler.ToString();
    }

    public static class Mathf
    {
        public static float Clamp01(float t) => t < 0 ? 0 : t > 1 ? 1 : t;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        public static int Range(int min, int max) => source.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // Scenes are the host's: LoadLevel records the one asked for, and the host sets the one loaded.
    public static class Application
    {
        public static string loadedLevelName;

        public static void LoadLevel(string name) => loadedLevelName = name;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => assets.TryGetValue(path, out Object asset) ? asset : null;

        // The host's part: keeps a prefab under that name, out of the scene.
        public static void Put(string path, GameObject prefab)
        {
            Object.Remove(prefab, false);
            assets[path] = prefab;
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying never goes back to false here. In Unity it does once the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        public void AddForce(Vector3 force) => velocity += force * (Time.deltaTime / mass);
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Animation : Component
    {
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    // Keeps the body and the IK goals that the scripts set, for Unity's GetIK… calls; the look-at
    // and solving the IK are the engine's.
    public class Animator : Component
    {
        readonly Vector3[] ikPosition = new Vector3[4];
        readonly Quaternion[] ikRotation = new Quaternion[4];
        readonly float[] ikPositionWeight = new float[4];
        readonly float[] ikRotationWeight = new float[4];

        public Vector3 bodyPosition { get; set; }
        public Quaternion bodyRotation { get; set; }

        public void SetLookAtPosition(Vector3 lookAtPosition) { }
        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight) { }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => ikPosition[(int)goal] = goalPosition;
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) => ikRotation[(int)goal] = goalRotation;
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) => ikPositionWeight[(int)goal] = value;
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) => ikRotationWeight[(int)goal] = value;

        public Vector3 GetIKPosition(AvatarIKGoal goal) => ikPosition[(int)goal];
        public Quaternion GetIKRotation(AvatarIKGoal goal) => ikRotation[(int)goal];
        public float GetIKPositionWeight(AvatarIKGoal goal) => ikPositionWeight[(int)goal];
        public float GetIKRotationWeight(AvatarIKGoal goal) => ikRotationWeight[(int)goal];
    }
}
