// A plain stand-in for the Unity 4 engine, not the engine: scene objects and their components.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // Copies a GameObject and its components into the scene, and wakes them at once.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Index 0 is the Transform: the copy has its own.
            foreach (var component in source.components.Skip(1))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (var behaviour in copy.components.OfType<MonoBehaviour>())
            {
                Engine.Awake(behaviour);
            }
            return copy;
        }

        // Takes a GameObject out of the scene.
        public static void Destroy(Object obj)
        {
            // Takes effect at once here; Unity destroys after the current frame's updates.
            obj.destroyed = true;
            Engine.scene.Remove(obj as GameObject);
        }

        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();

        // Makes an object in the scene, with its Transform.
        public GameObject(string name)
        {
            this.name = name;
            Engine.scene.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform => (Transform)components[0];
        public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // This object's first, then each child's in order, disabled ones included.
        public T[] GetComponentsInChildren<T>()
        {
            return components.OfType<T>().Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.FirstOrDefault(o => o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Rigidbody2D rigidbody2D => gameObject.rigidbody2D;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Quaternion rotation;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // A null parent throws here, and the old parent keeps this child; Unity detaches
                // and moves it.
                parentTransform = value;
                value.children.Add(this);
            }
        }

        // In the world, following the parent.
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void Rotate(Vector3 eulerAngles) => rotation.eulerAngles += eulerAngles;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1f, 1f, 1f);
    }

    public class Camera : Behaviour
    {
        // The camera of the object tagged "MainCamera".
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // One world unit is one screen pixel.
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }
}
