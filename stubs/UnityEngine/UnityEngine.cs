// Stands in for the Unity engine, with 2D physics of boxes. Leaves out rendering, rotation, mass,
// friction, scene files, the editor and all members that nobody calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Removes at once and sends no message in this stub, while Unity delays destruction to the
        /// end of the frame and calls OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            (obj as Component)?.gameObject.components.Remove((Component)obj);
            GameObject.all.Remove(obj as GameObject);
        }

        /// <summary>
        /// Marks only this object, so LoadPending still drops its children, unlike Unity, which
        /// keeps the whole hierarchy under the root.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        // Host side: every live object.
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

        /// <summary>
        /// Only sets the flag: no OnEnable or OnDisable is sent, and children of an inactive object
        /// still run and collide, unlike Unity, where an inactive parent deactivates its hierarchy.
        /// </summary>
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
            set => localPosition += value - position;
        }

        // worldPositionStays is taken as false.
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
        public Color color = Color.white;
        public bool enabled = true;
    }

    public class Animator : Component
    {
        // Host side: what each trigger's clip does, played at once.
        public readonly Dictionary<string, Action> clips = new();

        public void SetTrigger(string name) => clips.GetValueOrDefault(name)?.Invoke();
    }

    // Host side: runs frames as Unity's player loop does.
    public static class Engine
    {
        public static void RunFrame(bool fixedStep)
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            // FixedUpdate and physics run at most once per frame, as the caller chooses, whereas
            // Unity runs as many fixed steps as elapsed time needs.
            if (fixedStep)
            {
                Behaviours().ForEach(behaviour => Send(behaviour, "FixedUpdate"));
                Physics2D.Simulate();
            }
            Behaviours().ForEach(behaviour => Send(behaviour, "Update"));
            Time.realtimeSinceStartup += Time.deltaTime;
            Input.mouseButtonsDown.Clear();
            SceneManagement.SceneManager.LoadPending();
        }

        static List<MonoBehaviour> Behaviours() =>
            GameObject.all.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        internal static void Send(Component component, string method, params object[] args)
        {
            component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, args);
        }
    }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 down => new Vector2(0, -1);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public record struct Vector3(float x, float y, float z)
    {
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public override string ToString() => ((Vector2)this).ToString();
    }

    public record struct Quaternion(Vector3 eulerAngles)
    {
        public static Quaternion Euler(Vector3 euler) => new Quaternion(euler);
    }

    public record struct Color(float r, float g, float b)
    {
        public static Color white => new(1, 1, 1);
        public static Color green => new(0, 1, 0);

        public override string ToString() => $"({r:F2}, {g:F2}, {b:F2})";
    }

    public static class Mathf
    {
        public const float Rad2Deg = 180 / MathF.PI;

        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s per frame, and realtimeSinceStartup advances by that step; in Unity both
        /// follow real time.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Input
    {
        // Host side: what the player holds and presses.
        public static readonly Dictionary<string, float> axes = new();
        public static Vector3 mousePosition;
        public static readonly HashSet<int> mouseButtonsDown = new();

        /// <summary>
        /// Returns the raw value the host set, or 0 for an unknown name, while Unity smooths
        /// keyboard axes and throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        public static bool GetMouseButtonDown(int button) => mouseButtonsDown.Contains(button);
    }

    public class Camera
    {
        public static Camera main { get; } = new Camera();

        /// <summary>
        /// Returns the position unchanged, while Unity projects it through the camera to screen
        /// pixels.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }

    public enum RigidbodyType2D
    {
        Dynamic
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool simulated = true;
        public RigidbodyType2D bodyType;
        public float gravityScale = 1;

        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public record Collision2D(GameObject gameObject);

    public record struct RaycastHit2D(Collider2D collider, float distance)
    {
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new();

        // Casts down only; misses colliders that the box starts inside.
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction)
        {
            RaycastHit2D hit = new RaycastHit2D(null, float.MaxValue);
            foreach (BoxCollider2D other in Colliders())
            {
                Vector2 gap = Gap(origin, size, other);
                if (gap.x < 0 && gap.y >= 0 && gap.y < hit.distance && other.transform.position.y < origin.y)
                {
                    hit = new RaycastHit2D(other, gap.y);
                }
            }
            return hit;
        }

        internal static void Simulate()
        {
            List<BoxCollider2D> colliders = Colliders();
            foreach (BoxCollider2D own in colliders.Where(c => c.GetComponent<Rigidbody2D>()?.bodyType == RigidbodyType2D.Dynamic))
            {
                Rigidbody2D body = own.GetComponent<Rigidbody2D>();
                body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
                own.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                foreach (BoxCollider2D other in colliders.Where(c => c != own && !c.isTrigger && !own.isTrigger))
                {
                    Vector2 gap = Gap(own.transform.position, own.size, other);
                    Vector3 away = own.transform.position - other.transform.position;
                    if (gap.x < 0 && gap.y < 0)
                    {
                        bool alongX = gap.x > gap.y;
                        own.transform.position -= alongX ? new Vector3(gap.x * Math.Sign(away.x), 0, 0) : new Vector3(0, gap.y * Math.Sign(away.y), 0);
                        body.velocity = alongX ? new Vector2(0, body.velocity.y) : new Vector2(body.velocity.x, 0);
                    }
                }
            }

            // Each side of a new contact gets its message; meeting edge to edge counts as touching.
            HashSet<(Collider2D, Collider2D)> now = new();
            foreach (BoxCollider2D own in colliders)
            {
                foreach (BoxCollider2D other in colliders.Where(c => c != own && (c.GetComponent<Rigidbody2D>() ?? own.GetComponent<Rigidbody2D>()) != null))
                {
                    Vector2 gap = Gap(own.transform.position, own.size, other);
                    // Only enter messages are sent; Unity also sends Stay and Exit messages, which
                    // this stub never does.
                    if (gap.x > 0.0001f || gap.y > 0.0001f || !now.Add((own, other)) || touching.Contains((own, other)))
                    {
                        continue;
                    }
                    bool trigger = own.isTrigger || other.isTrigger;
                    foreach (Component component in own.gameObject.components.ToList())
                    {
                        Engine.Send(component, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? other : new Collision2D(other.gameObject));
                    }
                }
            }
            touching = now;
        }

        static List<BoxCollider2D> Colliders() =>
            GameObject.all.Where(o => o.activeSelf && o.GetComponent<Rigidbody2D>()?.simulated != false)
                .Select(o => o.GetComponent<BoxCollider2D>()).Where(c => c != null).ToList();

        // Gaps along x and y; negative where the boxes overlap.
        static Vector2 Gap(Vector2 centre, Vector2 size, BoxCollider2D other)
        {
            Vector3 away = (Vector3)centre - other.transform.position;
            return new Vector2(Math.Abs(away.x) - (size.x + other.size.x) / 2, Math.Abs(away.y) - (size.y + other.size.y) / 2);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public record struct Scene(string name, int buildIndex);

    public static class SceneManager
    {
        // Host side: each scene's name and the code that lays it out.
        public static List<(string name, Action layout)> buildList = new();

        static Scene active;
        static int? pending;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static void LoadScene(string sceneName)
        {
            int index = buildList.FindIndex(scene => scene.name == sceneName);
            pending = index < 0 ? pending : index;
        }

        // Host side: drops the objects that DontDestroyOnLoad did not keep and lays out the scene.
        public static void LoadPending()
        {
            if (pending is int index)
            {
                pending = null;
                GameObject.all.RemoveAll(o => !o.kept);
                active = new Scene(buildList[index].name, index);
                buildList[index].layout();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = Color.white;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text;
    }
}

namespace Unity.Mathematics
{
    public static class math
    {
        public static float sin(float x) => MathF.Sin(x);
    }
}
