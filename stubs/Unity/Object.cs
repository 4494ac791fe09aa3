// Stand-in pour Unity : objets, composants et cycle de vie (Awake, Start, Update, OnDestroy),
// appelés par leur nom comme le fait le moteur. Seuls les membres qu'utilisent les scripts y sont.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject clone = new GameObject(source.name + "(Clone)");
            clone._components.Clear();
            foreach (Component component in source._components)
            {
                Component copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                clone._components.Add(copy);
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Awake(clone);
            return original is GameObject ? (T)(Object)clone : (T)(Object)clone._components[source._components.IndexOf((Component)(Object)original)];
        }

        /// <summary>
        /// In this stub, the object is removed and OnDestroy is called at once, and any argument
        /// that is not a GameObject throws on the cast, unlike Unity, which destroys at the end of
        /// the frame and also accepts components.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = (GameObject)obj;
            Engine.Objects.Remove(gameObject);
            foreach (Component component in gameObject._components)
            {
                Engine.Call(component, "OnDestroy");
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        private bool _active = true;

        // Un objet créé appartient à la scène en cours de chargement
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public Transform transform => (Transform)_components[0];
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public IEnumerable<Component> components => _components;

        /// <summary>
        /// In this stub, this only sets the flag, unlike Unity, which also calls OnEnable or
        /// OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            _active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            _components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return _components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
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
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
    }
}
