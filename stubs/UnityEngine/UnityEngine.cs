// A stand-in for the Unity engine, not Unity itself: only the members that the game's scripts, the example and the
// tests call. It keeps the objects of one scene, runs their frames, moves bodies under plain 2D gravity and takes the
// keys that the host feeds it; it draws nothing and plays nothing, as there is no renderer or device behind it.
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Copies a prefab into the scene with its components' field values, as Unity copies serialized fields.
        public static Object Instantiate(Object original)
        {
            var source = (GameObject)original;
            // Unity also accepts a component here and appends "(Clone)" to the copy's name. This
            // stub fails on anything but a GameObject and keeps the name unchanged.
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.transform.position = source.transform.position;
            foreach (var component in source.components.Skip(1))
            {
                var clone = copy.AddComponent(component.GetType());
                // Every instance field is copied, private ones included, whereas Unity copies only
                // serialized fields.
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(clone, field.GetValue(component));
            }
            return copy;
        }

        public static void Destroy(Object obj) => Engine.destroyed.Add(obj);

        public static T FindObjectOfType<T>() => Engine.scene.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // Unity calls Awake as the component is added, but this stub never calls Awake.
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.scene.FirstOrDefault(o => o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component { public Vector3 position; }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Invoke { target = this, method = methodName, next = time, rate = repeatRate });

        public void StartCoroutine(IEnumerator routine)
        {
            // Each yield waits exactly one frame here, whatever value it yields, whereas Unity
            // waits as the yielded instruction says, such as WaitForSeconds.
            if (routine.MoveNext()) Engine.coroutines.Add(routine);
        }

        // Unity finds Start, Update and the messages by name, private or not.
        internal void Call(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    class Invoke
    {
        public MonoBehaviour target;
        public string method;
        public float next, rate;
    }

    // The host's side: it calls Frame once a frame with the seconds elapsed.
    public static class Engine
    {
        public static readonly List<GameObject> scene = new();
        internal static readonly List<Object> destroyed = new();
        internal static readonly List<Invoke> invokes = new();
        internal static readonly List<IEnumerator> coroutines = new();

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Input.NextFrame();
            var behaviours = scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            // Start and Update run here whether or not the behaviour is enabled, whereas Unity
            // skips disabled ones.
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in behaviours) behaviour.Call("Update");
            foreach (var invoke in invokes.ToList())
                for (invoke.next -= Time.deltaTime; invoke.next <= 0; invoke.next += invoke.rate) invoke.target.Call(invoke.method);
            var grounds = scene.Where(o => o.tag == "Ground").ToList();
            foreach (var body in scene.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null)) Fall(body, grounds);
            foreach (var routine in coroutines.ToList())
                if (!routine.MoveNext()) coroutines.Remove(routine);
            foreach (var obj in destroyed) scene.Remove(obj as GameObject);
            destroyed.Clear();
            if (SceneManager.next == null) return;
            scene.Clear();
            invokes.Clear();
            coroutines.Clear();
            SceneManager.active = SceneManager.next;
            SceneManager.next = null;
            SceneManager.builders[SceneManager.active]();
        }

        // Moves a body by its velocity under gravity; it rests on the highest Ground at or below it.
        static void Fall(Rigidbody2D body, List<GameObject> grounds)
        {
            var position = body.transform.position;
            var ground = grounds.Where(o => o.transform.position.y <= position.y).MaxBy(o => o.transform.position.y);
            body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
            position += new Vector3(body.velocity.x * Time.deltaTime, body.velocity.y * Time.deltaTime, 0);
            var landed = ground != null && body.velocity.y <= 0 && position.y <= ground.transform.position.y;
            if (landed)
            {
                position.y = ground.transform.position.y;
                body.velocity = default;
            }
            body.transform.position = position;
            // Only landing on a Ground-tagged object raises OnCollisionEnter2D here, whereas Unity
            // raises it for contacts between Collider2Ds whatever their tags.
            if (landed && !body.touching)
                foreach (var behaviour in body.gameObject.components.OfType<MonoBehaviour>())
                    behaviour.Call("OnCollisionEnter2D", new Collision2D { gameObject = ground });
            body.touching = landed;
        }
    }

    public static class Time
    {
        public static float deltaTime, timeScale = 1f;
    }

    public enum KeyCode { R }

    // A terminal gives no key-up: a key is down in the frame that it is pressed and up in the next.
    public static class Input
    {
        static HashSet<string> typed = new(), down = new(), up = new();

        public static void Press(string key) => typed.Add(key);

        internal static void NextFrame()
        {
            up = down;
            up.ExceptWith(typed);
            down = typed;
            typed = new();
        }

        public static bool GetKeyDown(string name) => down.Contains(name);
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLower());
        public static bool GetKeyUp(string name) => up.Contains(name);
    }

    // Holds what the host registers under its Resources path; a prefab registered here leaves the scene.
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new();

        public static void Add(string path, Object asset)
        {
            assets[path] = asset;
            Engine.scene.Remove(asset as GameObject);
        }

        public static Object Load(string path) => assets.GetValueOrDefault(path);
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public record struct Vector2(float x, float y);

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var way = target - current;
            var length = MathF.Sqrt(way.x * way.x + way.y * way.y + way.z * way.z);
            if (length <= maxDistanceDelta) return target;
            var step = maxDistanceDelta / length;
            return current + new Vector3(way.x * step, way.y * step, way.z * step);
        }
    }

    public record struct Color(float r, float g, float b, float a = 1f);

    public static class Mathf
    {
        public static float Round(float f) => MathF.Round(f);
        public static float Abs(float f) => MathF.Abs(f);
    }

    public static class Random
    {
        static System.Random random = new();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        internal bool touching;
    }

    public class Collision2D { public GameObject gameObject; }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Play sets isPlaying for good here, since there is no clip. In Unity it turns false when
        /// a clip that doesn't loop ends.
        /// </summary>
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    // The host registers a builder for each scene; a scene loaded is built again at the end of the frame.
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> builders = new();
        internal static string active, next;

        public static Scene GetActiveScene() => new() { name = active };
        public static void LoadScene(string sceneName) => next = sceneName;
    }
}
