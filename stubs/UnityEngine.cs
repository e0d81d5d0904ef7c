// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI), which is not rebuilt here: only the
// members that the game's scripts and the example call, and a plain frame loop (Engine) that runs
// the scripts' messages, tweens, triggers and destroys. No rendering, audio or real physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool mbDestroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// A destroyed object, like a missing one, tests false.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return obj is not null && !obj.mbDestroyed;
        }

        /// <summary>
        /// Clones the object with its children and components into the scene; the clone's fields that
        /// referred into the original point at the clone's own objects.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject goOriginal = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject goClone = goOriginal.CloneInto(null, map);
            goClone.name = goOriginal.name + "(Clone)";
            goClone.transform.localPosition = goOriginal.transform.position;
            foreach (Object obj in map.Values.ToList())
            {
                if (obj is Component comp && !(comp is Transform))
                {
                    comp.Remap(map);
                }
            }
            foreach (GameObject go in goClone.Hierarchy())
            {
                foreach (Component comp in go.mComponents.ToList())
                {
                    Engine.Send(comp, "Awake");
                }
            }
            return (T)map[original];
        }

        /// <summary>
        /// Removes the object (with its children) or the component at the end of the frame in which
        /// fSeconds of game time have passed.
        /// </summary>
        public static void Destroy(Object obj, float fSeconds = 0.0f)
        {
            if (obj is not null)
            {
                Engine.mDestroys.Add((obj, Time.time + fSeconds));
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";

        internal bool mbActive = true;
        internal bool mbPrefab;
        internal readonly List<Component> mComponents = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            mComponents.Add(transform);
            Engine.mObjects.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return mbActive; }
        }

        public bool activeInHierarchy
        {
            get { return mbActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// In the scene: active, not destroyed and not part of a prefab.
        /// </summary>
        internal bool Live
        {
            get
            {
                Transform root = transform;
                while (root.parent != null)
                {
                    root = root.parent;
                }
                return !mbDestroyed && !root.gameObject.mbPrefab && activeInHierarchy;
            }
        }

        /// <summary>
        /// This only sets the flag. Unity's SetActive also sends OnEnable or OnDisable to the
        /// object's behaviours, which this stub never does.
        /// </summary>
        public void SetActive(bool value)
        {
            mbActive = value;
        }

        public T GetComponent<T>()
        {
            foreach (Component comp in mComponents)
            {
                if (comp is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        /// <summary>
        /// The search also returns components on inactive objects. Unity's GetComponentInChildren
        /// without includeInactive only returns components found on active GameObjects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            foreach (GameObject go in Hierarchy())
            {
                T t = go.GetComponent<T>();
                if (t != null)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T comp = new T();
            comp.gameObject = this;
            mComponents.Add(comp);
            Engine.Send(comp, "Awake");
            return comp;
        }

        /// <summary>
        /// When no component has the method, nothing happens here. Unity's SendMessage with its
        /// default RequireReceiver option logs an error in that case.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component comp in mComponents.ToList())
            {
                Engine.Send(comp, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.mObjects.FirstOrDefault(go => go.name == name && go.Live);
        }

        /// <summary>
        /// This object and all below it, parents first.
        /// </summary>
        internal List<GameObject> Hierarchy()
        {
            List<GameObject> goList = new List<GameObject> { this };
            foreach (Transform child in transform.mChildren)
            {
                goList.AddRange(child.gameObject.Hierarchy());
            }
            return goList;
        }

        internal GameObject CloneInto(Transform parent, Dictionary<Object, Object> map)
        {
            GameObject goClone = new GameObject(name);
            goClone.tag = tag;
            goClone.mbActive = mbActive;
            goClone.transform.SetParent(parent);
            goClone.transform.localPosition = transform.localPosition;
            goClone.transform.localEulerAngles = transform.localEulerAngles;
            goClone.transform.localScale = transform.localScale;
            map[this] = goClone;
            map[transform] = goClone.transform;
            foreach (Component comp in mComponents)
            {
                if (!(comp is Transform))
                {
                    Component compClone = comp.Copy();
                    compClone.gameObject = goClone;
                    goClone.mComponents.Add(compClone);
                    map[comp] = compClone;
                }
            }
            foreach (Transform child in transform.mChildren)
            {
                child.gameObject.CloneInto(goClone.transform, map);
            }
            return goClone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        internal Component Copy()
        {
            Component compClone = (Component)MemberwiseClone();
            if (compClone is MonoBehaviour mb)
            {
                mb.mbStarted = false;
            }
            return compClone;
        }

        /// <summary>
        /// Points this clone's fields (single or in arrays) that refer into the original at the clone.
        /// </summary>
        internal void Remap(Dictionary<Object, Object> map)
        {
            for (Type type = GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(this);
                    if (value is Array arr)
                    {
                        Array arrClone = (Array)arr.Clone();
                        for (int i = 0; i < arrClone.Length; i++)
                        {
                            if (arrClone.GetValue(i) is Object objItem && map.TryGetValue(objItem, out Object objItemClone))
                            {
                                arrClone.SetValue(objItemClone, i);
                            }
                        }
                        field.SetValue(this, arrClone);
                    }
                    else if (value is Object obj && map.TryGetValue(obj, out Object objClone))
                    {
                        field.SetValue(this, objClone);
                    }
                }
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = new Vector3(1.0f, 1.0f, 1.0f);

        private Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();

        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.position + localPosition; }
            set { localPosition = mParent == null ? value : value - mParent.position; }
        }

        /// <summary>
        /// Setting the parent keeps the world position.
        /// </summary>
        public Transform parent
        {
            get { return mParent; }
            set
            {
                Vector3 vPos = position;
                SetParent(value);
                position = vPos;
            }
        }

        internal void SetParent(Transform parent)
        {
            mParent?.mChildren.Remove(this);
            mParent = parent;
            parent?.mChildren.Add(this);
        }

        public void Rotate(Vector3 eulers)
        {
            localEulerAngles += eulers;
        }

        /// <summary>
        /// Turns the position about the point and the rotation by the angle, about the z axis only.
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            double dRad = angle * axis.z * Math.PI / 180.0;
            Vector3 vOffset = position - point;
            float fCos = (float)Math.Cos(dRad);
            float fSin = (float)Math.Sin(dRad);
            position = point + new Vector3(vOffset.x * fCos - vOffset.y * fSin, vOffset.x * fSin + vOffset.y * fCos, vOffset.z);
            localEulerAngles.z += angle * axis.z;
        }

        public IEnumerator GetEnumerator()
        {
            return mChildren.ToList().GetEnumerator();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: changing it sends nothing. In Unity, changing enabled sends OnEnable
        /// or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mbStarted;

        /// <summary>
        /// Calls the method by name after the given seconds of game time.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Engine.mInvokes.Add((this, methodName, Time.time + time));
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Engine.mObjects.FirstOrDefault(go => go.tag == "MainCamera" && go.Live)?.GetComponent<Camera>(); }
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = new Color(1.0f, 1.0f, 1.0f);
    }

    public class TrailRenderer : Behaviour
    {
    }

    /// <summary>
    /// A trigger box of the given size about the object's position; rotation and scale are ignored.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size;
    }

    /// <summary>
    /// Unity's CircleCollider2D has a radius and no size. Here it is a box sized like any other
    /// Collider2D, and Unity's Collider2D base class carries no size at all.
    /// </summary>
    public class CircleCollider2D : Collider2D
    {
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// A device: it prints what it plays and pauses.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("AudioSource: Play " + clip.name);
        }

        public void Pause()
        {
            isPlaying = false;
            Console.WriteLine("AudioSource: Pause " + clip.name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("AudioSource: PlayOneShot " + clip.name);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0.0f);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0.0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"({x:F1}, {y:F1}, {z:F1})");
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1.0f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public enum KeyCode
    {
        Space,
        Escape
    }

    public static class Mathf
    {
        public static float PingPong(float t, float length)
        {
            float f = t - (float)Math.Floor(t / (length * 2.0f)) * length * 2.0f;
            return length - Math.Abs(f - length);
        }
    }

    public static class Random
    {
        private static readonly System.Random mRandom = new System.Random();

        public static float Range(float min, float max)
        {
            // The result never reaches max, because NextDouble is below 1. Unity's float
            // Random.Range can return max.
            return min + (float)mRandom.NextDouble() * (max - min);
        }

        public static int Range(int min, int max)
        {
            return mRandom.Next(min, max);
        }
    }

    public static class Time
    {
        public static float timeScale = 1.0f;
        public static float deltaTime;
        public static float time;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> mKeys = new HashSet<KeyCode>();
        internal static bool mbMouse;

        public static bool GetKeyDown(KeyCode key)
        {
            return mKeys.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mbMouse;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static void Quit()
        {
            // Unlike Unity, quitting here only raises HasQuit, which stops the frame loop in Wait
            // and the command loop in Commands.Run.
            Engine.HasQuit = true;
        }
    }

    /// <summary>
    /// Int settings kept in a file, so that progress survives a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string _strFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn", "PlayerPrefs.txt");

        public static int GetInt(string key)
        {
            return Load().TryGetValue(key, out int iValue) ? iValue : 0;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> values = Load();
            values[key] = value;
            Save(values);
        }

        public static void DeleteAll()
        {
            Save(new Dictionary<string, int>());
        }

        private static Dictionary<string, int> Load()
        {
            if (!File.Exists(_strFilePath))
            {
                return new Dictionary<string, int>();
            }
            return File.ReadAllLines(_strFilePath).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]));
        }

        private static void Save(Dictionary<string, int> values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_strFilePath)));
            File.WriteAllLines(_strFilePath, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    /// <summary>
    /// The host's side of the engine: prefabs, input and the frame loop.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> mObjects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour mb, string strMethod, float fTime)> mInvokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object obj, float fTime)> mDestroys = new List<(Object, float)>();

        private static readonly Dictionary<(Type, string), MethodInfo> mMethods = new Dictionary<(Type, string), MethodInfo>();
        private static HashSet<(Collider2D, Collider2D)> mTouching = new HashSet<(Collider2D, Collider2D)>();
        private static readonly HashSet<KeyCode> mPressedKeys = new HashSet<KeyCode>();
        private static bool mbPressedMouse;

        // Float sums of 1/60 s steps drift; what falls due within this is due.
        private const float mfEpsilon = 0.0001f;

        public static bool HasQuit { get; internal set; }

        /// <summary>
        /// Empties the scene and resets time, for a new load of the scene.
        /// </summary>
        public static void Reset()
        {
            mObjects.Clear();
            mInvokes.Clear();
            mDestroys.Clear();
            mTouching.Clear();
            mPressedKeys.Clear();
            mbPressedMouse = false;
            Time.time = 0.0f;
            Time.timeScale = 1.0f;
            HasQuit = false;
        }

        /// <summary>
        /// A new object that stays out of the scene, for Instantiate to clone; its children too.
        /// </summary>
        public static GameObject CreatePrefab(string name)
        {
            GameObject go = new GameObject(name);
            go.mbPrefab = true;
            return go;
        }

        public static void PressKey(KeyCode key)
        {
            mPressedKeys.Add(key);
        }

        public static void PressMouseButton()
        {
            mbPressedMouse = true;
        }

        /// <summary>
        /// One 1/60 s step: physics and triggers, Start, Update, due Invokes, LateUpdate, destroys.
        /// </summary>
        public static void RunFrame()
        {
            Time.deltaTime = Time.timeScale / 60.0f;
            Time.time += Time.deltaTime;
            Input.mKeys.UnionWith(mPressedKeys);
            Input.mbMouse = mbPressedMouse;
            mPressedKeys.Clear();
            mbPressedMouse = false;

            for (List<MonoBehaviour> mbList = Behaviours(false); mbList.Count > 0; mbList = Behaviours(false))
            {
                foreach (MonoBehaviour mb in mbList)
                {
                    mb.mbStarted = true;
                    Send(mb, "Start");
                }
            }

            MoveBodies();
            SendTriggers();

            foreach (MonoBehaviour mb in Behaviours(true))
            {
                Send(mb, "Update");
            }

            float fNow = Time.time + mfEpsilon;
            foreach (var call in mInvokes.Where(call => call.fTime <= fNow).OrderBy(call => call.fTime).ToList())
            {
                mInvokes.Remove(call);
                Send(call.mb, call.strMethod);
            }

            foreach (MonoBehaviour mb in Behaviours(true))
            {
                Send(mb, "LateUpdate");
            }

            for (var dueList = DueDestroys(); dueList.Count > 0; dueList = DueDestroys())
            {
                foreach (var destroy in dueList)
                {
                    mDestroys.Remove(destroy);
                    Kill(destroy.obj);
                }
            }
            mObjects.RemoveAll(go => go.mbDestroyed);

            Input.mKeys.Clear();
            Input.mbMouse = false;
        }

        /// <summary>
        /// Calls the message method by name, private or public, on a live behaviour that has it.
        /// </summary>
        internal static void Send(Component comp, string strMethod, params object[] args)
        {
            if (!(comp is MonoBehaviour mb) || mb.mbDestroyed || !mb.gameObject.Live)
            {
                return;
            }
            if (!mMethods.TryGetValue((mb.GetType(), strMethod), out MethodInfo method))
            {
                method = mb.GetType().GetMethod(strMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                mMethods[(mb.GetType(), strMethod)] = method;
            }
            method?.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        private static List<MonoBehaviour> Behaviours(bool bStarted)
        {
            return mObjects.Where(go => go.Live).SelectMany(go => go.mComponents).OfType<MonoBehaviour>()
                .Where(mb => mb.mbStarted == bStarted && (!bStarted || mb.enabled)).ToList();
        }

        private static void MoveBodies()
        {
            foreach (Rigidbody2D body in mObjects.Where(go => go.Live).Select(go => go.GetComponent<Rigidbody2D>()).Where(body => body != null))
            {
                body.velocity.y -= 9.81f * Time.deltaTime;
                body.transform.position += new Vector3(body.velocity.x * Time.deltaTime, body.velocity.y * Time.deltaTime);
            }
        }

        /// <summary>
        /// OnTriggerEnter2D to both objects on the frame two enabled colliders start to overlap,
        /// OnTriggerExit2D on the frame they stop.
        /// </summary>
        private static void SendTriggers()
        {
            List<Collider2D> colList = mObjects.Where(go => go.Live).SelectMany(go => go.mComponents).OfType<Collider2D>().Where(col => col.enabled).ToList();
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colList.Count; i++)
            {
                for (int j = i + 1; j < colList.Count; j++)
                {
                    Vector3 vDist = colList[i].transform.position - colList[j].transform.position;
                    // Any two enabled colliders trigger here once their boxes overlap. Unity sends
                    // OnTriggerEnter2D only when at least one of the colliders is a trigger and a
                    // Rigidbody2D is involved.
                    if (Math.Abs(vDist.x) < (colList[i].size.x + colList[j].size.x) / 2.0f && Math.Abs(vDist.y) < (colList[i].size.y + colList[j].size.y) / 2.0f)
                    {
                        touching.Add((colList[i], colList[j]));
                    }
                }
            }
            foreach ((Collider2D colA, Collider2D colB) in touching.Except(mTouching).ToList())
            {
                colA.gameObject.SendMessage("OnTriggerEnter2D", colB);
                colB.gameObject.SendMessage("OnTriggerEnter2D", colA);
            }
            foreach ((Collider2D colA, Collider2D colB) in mTouching.Except(touching).ToList())
            {
                colA.gameObject.SendMessage("OnTriggerExit2D", colB);
                colB.gameObject.SendMessage("OnTriggerExit2D", colA);
            }
            mTouching = touching;
        }

        private static List<(Object obj, float fTime)> DueDestroys()
        {
            return mDestroys.Where(destroy => destroy.fTime <= Time.time + mfEpsilon).ToList();
        }

        private static void Kill(Object obj)
        {
            if (obj.mbDestroyed)
            {
                return;
            }
            if (obj is Component comp)
            {
                Send(comp, "OnDestroy");
                comp.gameObject.mComponents.Remove(comp);
                comp.mbDestroyed = true;
                return;
            }
            GameObject goRoot = (GameObject)obj;
            List<GameObject> goList = goRoot.Hierarchy();
            foreach (Component compItem in goList.SelectMany(go => go.mComponents).ToList())
            {
                Send(compItem, "OnDestroy");
            }
            goRoot.transform.SetParent(null);
            foreach (GameObject go in goList)
            {
                go.mbDestroyed = true;
                go.mComponents.ForEach(compItem => compItem.mbDestroyed = true);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(1.0f, 1.0f, 1.0f);
    }

    /// <summary>
    /// Marks a clickable object; the host calls the screen's OnBtnClicked with it.
    /// </summary>
    public class Button : Behaviour
    {
    }
}
