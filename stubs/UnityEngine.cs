// Stand-in for the Unity engine (UnityEngine): the object tree, its components and the few
// engine types the game's scripts call. The player loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null) && !obj.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            GameObject copy = Copy(original);
            copy.name += "(Clone)";
            copy.transform.parent = parent;
            Host.Refresh(copy);
            return copy;
        }

        static GameObject Copy(GameObject original)
        {
            // Components are copied field by field, so their reference fields, lists included,
            // still point at the original's objects. Unity instead gives the clone its own copies
            // and points references within the copied hierarchy at the clones.
            GameObject copy = (GameObject)original.MemberwiseClone();
            copy.components = new List<Component>();

            foreach (Component component in original.components)
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);

                if (clone is MonoBehaviour behaviour)
                    behaviour.live = behaviour.started = false;

                if (clone is Transform transform)
                {
                    copy.transform = transform;
                    transform.parentTransform = null;
                    transform.children = new List<Transform>();
                }
            }

            foreach (Transform child in original.transform.children)
                Copy(child.gameObject).transform.parent = copy.transform;

            return copy;
        }

        /// <summary>
        /// Takes only a GameObject and destroys it at once. Unity's Destroy also takes components
        /// and waits until the end of the frame, and it sends OnDisable and OnDestroy, which never
        /// run here.
        /// </summary>
        public static void Destroy(GameObject gameObject)
        {
            gameObject.transform.parent = null;
            Host.roots.Remove(gameObject);
            Host.Refresh(gameObject);
            MarkDestroyed(gameObject);
        }

        static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            gameObject.components.ForEach(component => component.destroyed = true);

            foreach (Transform child in gameObject.transform.children)
                MarkDestroyed(child.gameObject);
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, where Unity's new GameObject gets a plain
            // Transform.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Host.roots.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent ? transform.parent.gameObject.activeInHierarchy : Host.roots.Contains(this));

        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.Refresh(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Host.Refresh(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are searched too, whereas Unity's default skips inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();

            for (int i = 0; found == null && i < transform.childCount; i++)
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();

            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                Host.Refresh(gameObject);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool live, started;

        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get => parentTransform;
            // Keeps localPosition unchanged, where Unity's parent setter keeps the world position.
            set
            {
                if (parentTransform)
                    parentTransform.children.Remove(this);
                else
                    Host.roots.Remove(gameObject);

                parentTransform = value;

                if (value)
                    value.children.Add(this);
                else
                    Host.roots.Add(gameObject);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string name) => children.Find(child => child.gameObject.name == name);
        public int GetSiblingIndex() => parent.children.IndexOf(this);
        /// <summary>
        /// Only adds up local positions and ignores the parents' scale and rotation, which Unity
        /// applies.
        /// </summary>
        public Vector3 position => parent ? parent.position + localPosition : localPosition;

        public void SetAsLastSibling()
        {
            parent.children.Remove(this);
            parent.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f);
        public static Color clear => new Color(0f, 0f, 0f, 0f);
        public static Color red => new Color(1f, 0f, 0f);
        public static Color magenta => new Color(1f, 0f, 1f);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at a sixtieth of a second, where Unity's changes every frame.
        /// </summary>
        public static float deltaTime = 1f / 60f;
    }

    public static class Input
    {
        public static bool GetMouseButton(int button) => button == 0 && Host.mouseDown;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => LogError(exception);
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Host.prefabs.GetValueOrDefault(path) as T;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public static class Application
    {
        /// <summary>
        /// Both paths are fixed here: a Program folder under local application data and the
        /// executable's own folder. Unity's depend on the company and product names and on the
        /// StreamingAssets folder.
        /// </summary>
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program");
        public static string streamingAssetsPath => AppContext.BaseDirectory;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads synchronously through Host.Load; Unity's LoadScene finishes on the next frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Host.Load(sceneName);
    }
}
