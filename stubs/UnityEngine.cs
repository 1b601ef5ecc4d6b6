// Stand-in for the Unity engine's scripting API (UnityEngine, UnityEngine.SceneManagement, and the empty
// UnityEngine.AI and UnityEngine.EventSystems that src/ names): only the members that src/ and the start
// call. Nothing is drawn and there is no physics; the player loop that runs the scripts is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.AI { }

namespace UnityEngine.EventSystems { }

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.buildIndex };

        // As in the engine, the scene changes at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadAtEndOfFrame("scene " + sceneBuildIndex, sceneBuildIndex);

        /// <summary>
        /// In this stub it loads at the end of the frame, as LoadScene does, and returns nothing,
        /// unlike Unity, which returns an AsyncOperation and may spread the load over several
        /// frames.
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex) => LoadScene(sceneBuildIndex);
    }
}

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool Alive(Object obj) => (object)obj != null && !obj.destroyed;

        // The engine's null test: a destroyed object equals null and tests false.
        public static bool operator ==(Object a, Object b) => !Alive(a) && !Alive(b) || ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object obj) => Alive(obj);

        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static Object FindObjectOfType(Type type) => Engine.ActiveComponents().FirstOrDefault(type.IsInstanceOfType);

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.ActiveComponents().OfType<T>().ToArray();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Clone(null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copy);
            return copy;
        }

        /// <summary>
        /// In this stub destruction happens at once, unlike Unity, which puts it off until the
        /// current frame's update loop has finished.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject && gameObject)
            {
                gameObject.transform.parent = null;
                foreach (GameObject part in gameObject.Tree().ToArray())
                {
                    Engine.objects.Remove(part);
                    part.Kill();
                }
            }
            else if (obj is Component component && component)
            {
                // In this stub a destroyed component gets no OnDestroy call, unlike Unity, which
                // calls OnDestroy on a MonoBehaviour that is destroyed this way.
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";

        // A scene object from the start; a type derived from Transform (RectTransform) becomes its transform.
        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent(componentTypes.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            foreach (Type type in componentTypes.Where(type => !typeof(Transform).IsAssignableFrom(type)))
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; private set; }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.Wake(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is Transform newTransform)
            {
                transform = newTransform;
            }
            Engine.Wake(this);
            return component;
        }

        public T[] GetComponentsInChildren<T>() =>
            Tree().Where(part => part == this || part.activeInHierarchy).SelectMany(part => part.components.OfType<T>()).ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public void SendMessage(string methodName) => SendMessage(methodName, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                received |= Engine.Call(behaviour, methodName);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>
        /// Only an exact name matches here, unlike Unity, which also accepts a path of names
        /// separated by slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.Tree()));

        // OnDestroy reaches the behaviours that had Awake.
        internal void Kill()
        {
            destroyed = true;
            foreach (Component component in components)
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken)
                {
                    Engine.Call(behaviour, "OnDestroy");
                }
                component.destroyed = true;
            }
        }

        // Copies the hierarchy with its components' field values, as Instantiate does.
        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name, transform.GetType()) { tag = tag, active = active };
            copy.transform.parent = parent;
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components.Where(component => !(component is Transform)))
            {
                component.CloneTo(copy);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        /// <summary>
        /// MemberwiseClone copies references as they are, so a copied field that pointed into the
        /// original hierarchy still points there, unlike Unity's Instantiate, which points such
        /// references at the matching copies.
        /// </summary>
        internal void CloneTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.awoken = copy.started = false;
            owner.components.Add(copy);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        internal bool isActiveAndEnabled => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void Invoke(string methodName, float time) => StartCoroutine(CallLater(methodName, time));

        IEnumerator CallLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName);
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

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

        public Vector3 forward => rotation.forward;

        public Transform GetChild(int index) => children[index];

        public void LookAt(Vector3 worldPosition) => rotation = new Quaternion((worldPosition - position).normalized);
    }

    public class RectTransform : Transform { }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);

        public static Vector3 forward => new Vector3(0, 0, 1);

        public float magnitude => (float)Math.Sqrt(Dot(this, this));

        public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    // Only the direction faced is kept: nothing in the game rolls or combines rotations.
    public struct Quaternion
    {
        internal readonly Vector3 forward;

        internal Quaternion(Vector3 forward)
        {
            this.forward = forward;
        }

        public static Quaternion identity => new Quaternion(new Vector3(0, 0, 1));
    }

    public enum ForceMode { Acceleration }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public enum ScreenOrientation { LandscapeLeft }

    public enum KeyCode { Escape, S }

    public class Collider : Component { }

    public class Rigidbody : Component
    {
        // There is no physics: the force moves nothing.
        public void AddRelativeForce(Vector3 force, ForceMode mode) { }
    }

    public class Flare : Object { }

    public class Light : Behaviour
    {
        public Flare flare;
        public float intensity = 1;
    }

    public class Camera : Behaviour { }

    public class FlareLayer : Behaviour { }

    public class TrailRenderer : Behaviour { }

    public class Animator : Behaviour { }

    public class Animation : Behaviour
    {
        public void Play(string animation) { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip)
            {
                Debug.Log("sound: " + clip.name);
            }
        }
    }

    public class Canvas : Behaviour { }

    public class Sprite : Object { }

    public class EllipsoidParticleEmitter : Component
    {
        public bool emit;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public class HideInInspectorAttribute : Attribute { }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Random { }

    // In memory, for the run: an unset int reads 0.
    public static class PlayerPrefs
    {
        public static int GetInt(string key) => Engine.prefs.TryGetValue(key, out object value) && value is int number ? number : 0;

        public static void SetInt(string key, int value) => Engine.prefs[key] = value;

        public static void SetString(string key, string value) => Engine.prefs[key] = value;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate;

        public static void OpenURL(string url) => Debug.Log("open URL " + url);

        public static void LoadLevel(string name) => Engine.LoadAtEndOfFrame(name, -1);
    }

    public static class Screen
    {
        public static ScreenOrientation orientation;
        public static bool lockCursor;
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.key == key || Engine.held == key;

        public static bool GetKeyDown(KeyCode key) => Engine.key == key;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.output.WriteLine(message);
    }

    public static class Resources
    {
        /// <summary>
        /// The type argument is ignored, and any asset stored under the path comes back, unlike
        /// Unity, which returns only an asset of that type.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance) => Engine.resources.TryGetValue(path, out Object asset) ? asset : null;
    }
}
