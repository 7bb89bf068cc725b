// Stand-in for the Unity engine (UnityEngine.dll), with only the members that the game's scripts
// call: the objects of the loaded scene, their components, Instantiate and Destroy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return id;
        }

        /// <summary>
        /// Copies a GameObject with its components, public fields included, as Unity copies
        /// serialized fields. For a component, that component of the copy is returned.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.tag = source.tag;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component part in source.components.Skip(1))
            {
                Component copied = (Component)Activator.CreateInstance(part.GetType());
                foreach (FieldInfo field in part.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    field.SetValue(copied, field.GetValue(part));
                }
                copy.Attach(copied);
            }
            foreach (MonoBehaviour script in copy.components.OfType<MonoBehaviour>())
            {
                Engine.Call(script, "Awake");
            }
            // Only public fields are copied and child objects are not; Unity also copies private
            // serialized fields and the whole child hierarchy.
            return original is GameObject ? copy : copy.components.First(c => c.GetType() == original.GetType());
        }

        public static void Destroy(Object obj)
        {
            // A component fails the cast in the timed overload; Unity removes just that component.
            Destroy(obj, 0);
        }

        /// <summary> Removes the GameObject from the scene once that much game time has passed. </summary>
        public static void Destroy(Object obj, float t)
        {
            ((GameObject)obj).destroyAt = Time.time + t;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal float destroyAt = float.PositiveInfinity;

        /// <summary> A new object joins the current scene. </summary>
        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

        internal bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            // No Awake is called here; Unity runs a new MonoBehaviour's Awake inside AddComponent.
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary> This object first, then its children, depth first. </summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            // Inactive children are searched too; Unity skips them by default.
            return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public static GameObject Find(string name)
        {
            return Engine.Active().FirstOrDefault(o => o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Active().FirstOrDefault(o => o.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Active().Where(o => o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public Renderer renderer { get { return gameObject.renderer; } }

        /// <summary>
        /// Setting the name writes the base field, which this getter ignores; Unity renames the
        /// GameObject.
        /// </summary>
        public override string name
        {
            get { return gameObject.name; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    /// <summary> Position in world units; a child keeps its own position and follows its parent's active state. </summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                // A null parent throws here; Unity accepts null to detach.
                value.children.Add(this);
            }
        }
    }
}
