// A plain stand-in for the Unity engine: scene objects, components and transforms, with only the
// members that the game's scripts and the host call. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = copyTree(original);
            copy.name = original.name + "(Clone)";
            copy.transform.parent = parent;
            return copy;
        }

        /// <summary>
        /// The rotation argument is ignored, as transforms here have none; Unity applies it to the
        /// copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Instantiate(original, null);
            copy.transform.position = position;
            return copy;
        }

        // Copies the object, its components with their fields, and its children.
        private static GameObject copyTree(GameObject original)
        {
            GameObject copy = new GameObject(original.name);
            copy.layer = original.layer;
            copy.SetActive(original.activeSelf);
            copy.components.Clear();
            foreach (Component component in original.components)
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform.children = new List<Transform>();
            copy.transform.parentTransform = null;
            foreach (Transform child in original.transform)
            {
                copyTree(child.gameObject).transform.parent = copy.transform;
            }
            return copy;
        }

        // Acts at once: the object leaves the scene.
        public static void Destroy(GameObject obj)
        {
            obj.transform.parent = null;
            GameObject.roots.Remove(obj);
        }

        public static void DestroyImmediate(GameObject obj)
        {
            Destroy(obj);
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        private bool active = true;
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            add(Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            roots.Add(this);
            foreach (Type type in types)
            {
                if (type != typeof(RectTransform)) AddComponent(type);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Only the flag changes; unlike Unity, no OnEnable or OnDisable is called on the
        /// components.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        /// <summary>
        /// The component is only constructed; unlike Unity, no Awake runs on it when it is added.
        /// </summary>
        public Component AddComponent(Type type)
        {
            return add((Component)Activator.CreateInstance(type));
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        private Component add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // The components of this object and its descendants that are active.
        public T[] GetComponentsInChildren<T>()
        {
            if (!active) return new T[0];
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        // Walks the path from the root objects; a missing or inactive object gives null.
        public static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (GameObject root in roots.Where(r => r.name == parts[0]))
            {
                Transform found = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 forward = new Vector3(0, 0, 1);

        public Transform parent
        {
            get { return parentTransform; }
            // Reparenting keeps localPosition, so the world position follows the new parent;
            // Unity's parent setter keeps the world position and changes the local one instead. A
            // null parent moves the object back into the root list that GameObject.Find searches.
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                else GameObject.roots.Remove(gameObject);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                else GameObject.roots.Add(gameObject);
            }
        }

        // No rotation or scale is applied: a child's position is its parent's plus its own.
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Finds inactive children too.
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found.children.FirstOrDefault(c => c.gameObject.name == part);
                if (found == null) return null;
            }
            return found;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        /// <summary>
        /// worldUp is ignored and only forward is set; Unity turns the whole rotation, up and right
        /// axes included.
        /// </summary>
        public void LookAt(Vector3 target, Vector3 worldUp)
        {
            forward = (target - position).normalized;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        // There is no layout here: the host sets the rect that the anchors would give.
        public Rect rect;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public GameObject[] GetRootGameObjects()
        {
            return GameObject.roots.ToArray();
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene();
        }
    }
}
