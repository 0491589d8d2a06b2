// Stand-in of the Unity engine (not Unity itself): GameObject, Component, Behaviour and
// MonoBehaviour. The lifecycle itself runs in Scene.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool isPrefab;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { go = this });
            Scene.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        public string tag { get; set; } = "Untagged";

        public bool CompareTag(string tag) { return this.tag == tag; }

        public bool activeSelf { get { return activeSelfValue; } }

        /// <summary>The old name of activeInHierarchy.</summary>
        public bool active { get { return Scene.IsActive(this); } }

        public void SetActive(bool value) { Scene.SetActive(this, value); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() { return Scene.Tree(this).Where(Scene.IsActive).SelectMany(g => g.components.OfType<T>()).ToArray(); }

        public T AddComponent<T>() where T : Component { return (T)Scene.AddComponent(this, typeof(T)); }

        /// <summary>
        /// Compares the whole name only; Unity's Find also accepts a hierarchy path with slashes to
        /// reach a child object.
        /// </summary>
        public static GameObject Find(string name) { return Scene.Live().FirstOrDefault(g => g.name == name); }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
        /// a UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Scene.Live().Where(g => g.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }

        public Transform transform { get { return go.transform; } }

        public string tag { get { return go.tag; } set { go.tag = value; } }

        public override string name { get { return go.name; } set { go.name = value; } }

        public bool CompareTag(string tag) { return go.CompareTag(tag); }

        public T GetComponent<T>() { return go.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        /// <summary>
        /// Only stores the flag; Unity's setter also calls OnEnable or OnDisable when the value
        /// changes on an active object.
        /// </summary>
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableCalled;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) { return Scene.StartCoroutine(this, routine); }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in coroutines.Where(c => ReferenceEquals(c.routine, routine)).ToList()) c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (var c in coroutines.ToList()) c.Stop();
        }

        public void Invoke(string methodName, float time) { Scene.invokes.Add((this, methodName, Time.time + time)); }

        public static void print(object message) { Debug.Log(message); }
    }
}
