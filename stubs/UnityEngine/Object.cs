// Stand-in of the Unity engine (not Unity itself): UnityEngine.Object, the attributes the scripts
// use and UnityException. A destroyed object compares equal to null, as in Unity.
using System;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        static int _nextId;
        readonly int _id = Interlocked.Increment(ref _nextId);
        string _name = "";
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        public int GetInstanceID() { return _id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public override bool Equals(object other) { return other is Object o && this == o; }

        public override int GetHashCode() { return _id; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Scene.Instantiate(original, null, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Scene.Instantiate(original, position, rotation);
        }

        public static void Destroy(Object obj) { Scene.Destroy(obj, false); }

        public static void DestroyImmediate(Object obj) { Scene.Destroy(obj, true); }

        /// <summary>
        /// Unity keeps the target alive when a new scene loads. This stub has just one scene, so
        /// the call does nothing.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object { return Scene.Find(typeof(T)).OfType<T>().FirstOrDefault(); }

        public static Object FindObjectOfType(Type type) { return Scene.Find(type).FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return Scene.Find(typeof(T)).OfType<T>().ToArray(); }

        public static Object[] FindObjectsOfType(Type type) { return Scene.Find(type).ToArray(); }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
