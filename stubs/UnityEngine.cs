// Stand-in for Unity's UnityEngine, which can't run here: the members BrineRen calls, and what a host needs to drive them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<Object> live = new List<Object>();

        public string name { get; set; }

        public Object()
        {
            live.Add(this);
        }

        /// <summary>
        /// Acts at once and leaves a component on its GameObject, whereas Unity defers destruction
        /// to the end of the frame and removes the component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            live.Remove(obj);
            (obj as Component)?.Send("OnDestroy");
        }
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Object.live.OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (activeSelf) component.Wake();
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Searches only this object, whereas Unity also searches its children.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// Deactivating sends no OnDisable here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (value)
                foreach (var component in components.ToArray())
                    component.Wake();
        }
    }

    public class Component : Object
    {
        private bool awake;

        public GameObject gameObject { get; internal set; }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        internal void Wake()
        {
            if (!awake) Send("Awake");
            awake = true;
            Send("OnEnable");
        }

        internal void Send(string message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials { get; set; } = new Material[0];
    }

    public class Shader : Object
    {
        public Shader(string name)
        {
            this.name = name;
        }
    }

    public class Material : Object
    {
        public Shader shader { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
        }
    }

    public class AssetBundle : Object
    {
        public static readonly Dictionary<string, Object> served = new Dictionary<string, Object>();

        /// <summary>
        /// Ignores the stream, so every bundle serves the shared served table, whereas Unity reads
        /// the bundle from the stream.
        /// </summary>
        public static AssetBundle LoadFromStream(Stream stream)
        {
            return new AssetBundle();
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return served.TryGetValue(name, out var asset) ? asset as T : null;
        }
    }

    public static class Debug
    {
        public static void LogWarning(object message)
        {
            Console.WriteLine("[Warning] " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[Error] " + message);
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }
}
