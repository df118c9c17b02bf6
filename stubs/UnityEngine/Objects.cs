// Stands in for Unity's engine: objects, components, transforms, scenes, UI text and the frame loop.
// Leaves out rendering, rotation, prefabs, scene files, the editor and every member that nobody calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static void Destroy(Object obj)
        {
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            else
            {
                GameObject.all.Remove((GameObject)obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        // Host side: every live object, in the order it was made.
        public static readonly List<GameObject> all = new();

        internal readonly List<Component> components = new();
        internal bool kept;

        public string tag;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Send(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value) => activeSelf = value;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Transform : Component
    {
        Transform parent;
        readonly List<Transform> children = new();

        public Vector3 localPosition;
        public Quaternion rotation;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        // Children move with their parent; worldPositionStays is taken as false.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            this.parent = parent;
            parent.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class SerializeField : Attribute
    {
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
        public bool enabled = true;
    }

    public class Animator : Component
    {
        // Host side: what each trigger's clip does, played at once.
        public readonly Dictionary<string, Action> clips = new();

        public void SetTrigger(string name)
        {
            if (clips.TryGetValue(name, out Action clip))
            {
                clip();
            }
        }
    }

    // Host side: runs frames as Unity's player loop does.
    public static class Engine
    {
        public static void RunFrame()
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            Behaviours().ForEach(behaviour => Send(behaviour, "FixedUpdate"));
            Physics2D.Simulate();
            Behaviours().ForEach(behaviour => Send(behaviour, "Update"));
            Time.realtimeSinceStartup += Time.deltaTime;
            Input.mouseButtonsDown.Clear();
            SceneManagement.SceneManager.LoadPending();
        }

        static List<MonoBehaviour> Behaviours() =>
            GameObject.all.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        // Calls a script's method by name, private ones included, as Unity does.
        internal static void Send(Component component, string method, params object[] args)
        {
            component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, args);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        // Host side: the build list, each scene's name with the code that lays it out.
        public static List<(string name, Action layout)> buildList = new();

        static Scene active;
        static int? pending;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static void LoadScene(string sceneName)
        {
            int index = buildList.FindIndex(scene => scene.name == sceneName);
            if (index >= 0)
            {
                pending = index;
            }
        }

        // Host side: drops every object that DontDestroyOnLoad did not keep and lays out the scene asked for.
        public static void LoadPending()
        {
            if (pending is int index)
            {
                pending = null;
                GameObject.all.RemoveAll(o => !o.kept);
                active = new Scene { name = buildList[index].name, buildIndex = index };
                buildList[index].layout();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = new Color(1, 1, 1);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text;
    }
}
