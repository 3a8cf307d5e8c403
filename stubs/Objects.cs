// Stand-in for Unity's scene objects (Object, GameObject, Component, Transform, MonoBehaviour, Collider, Collision):
// plain objects that the engine stand-in (Engine.cs) drives; no rendering, no real physics.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// Unlike Unity, the original's children are not copied, and its components are shallow
        /// field copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components)
            {
                copy.components.Add(component.CopyTo(copy));
            }
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (t > 0f)
            {
                Engine.After(t, obj, () => Destroy(obj));
                return;
            }
            // Unlike Unity, which destroys at the end of the frame, the object here counts as null
            // and leaves the scene at once.
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                GameObject.all.Remove(gameObject);
                gameObject.transform.destroyed = true;
                gameObject.components.ForEach(c => c.destroyed = true);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).keep = true;
        }

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;

        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            all.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// A tag that is not defined simply finds nothing here, whereas Unity throws for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.activeSelf && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal int phase; // 0: new, 1: awoken, 2: started

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name => gameObject.name;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            // Unlike Unity, which calls Awake inside Instantiate, a copy gets Awake only at the
            // start of the next frame.
            copy.phase = 0;
            return copy;
        }
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();

        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            // Unlike Unity, the child does not follow its parent's position.
            set { value.children.Add(this); }
        }

        public void Translate(Vector3 translation) => position = position + rotation * translation;
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time) => Engine.After(time, this, () => Engine.Send(this, methodName));
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public Bounds bounds => new Bounds(transform.position, transform.localScale);
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }
}
