// Stand-in for UnityEngine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, ScriptableObject): called members only, run by the stand-in player loop in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [SerializeField] private string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }
        internal virtual bool IsDestroyed => destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.IsDestroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, null, position);
        public static void Destroy(Object obj, float t = 0) => Engine.destroyQueue.Add((obj, Time.time + t));
        public static T FindFirstObjectByType<T>() where T : Object => Engine.Components().OfType<T>().FirstOrDefault();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        [SerializeField] internal bool active = true;
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;

        public GameObject(string name = "GameObject") : this(name, true) { }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            var t = new Transform();
            t.go = this;
            components.Add(t);
            if (register) Engine.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent ? transform.parent.gameObject.activeInHierarchy : !isPrefab);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (!Engine.Loading && !isPrefab) Engine.Log((value ? "show " : "hide ") + name);
            if (value && activeInHierarchy) Engine.Activate(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.go = this;
            components.Add(c);
            if (!Engine.Loading && activeInHierarchy) Engine.Activate(this);
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => Engine.Tree(this, true).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        internal override bool IsDestroyed => destroyed || go == null || go.destroyed;
        public bool CompareTag(string t) => go.CompareTag(t);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() where T : Component => GetComponent<T>() ?? (transform.parent ? transform.parent.GetComponentInParent<T>() : null);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            c.Resume();
            return c;
        }

        public void StopCoroutine(Coroutine c)
        {
            if (c != null) c.done = true;
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get => parentT; set => SetParent(value); }
        public int childCount => children.Count;
        public IEnumerator GetEnumerator() => children.GetEnumerator();
        public Vector3 lossyScale => parentT ? Vector3.Scale(parentT.lossyScale, localScale) : localScale;

        // A child's position follows its parent's position and scale, so a flipped parent flips it.
        public Vector3 position
        {
            get => parentT ? parentT.position + Vector3.Scale(parentT.lossyScale, localPosition) : localPosition;
            set => localPosition = parentT ? Vector3.Scale(value - parentT.position, Vector3.Inverse(parentT.lossyScale)) : value;
        }

        internal void SetParent(Transform p)
        {
            if (parentT) parentT.children.Remove(this);
            else Engine.roots.Remove(go);
            parentT = p;
            if (p) p.children.Add(this);
            else Engine.roots.Add(go);
        }
    }
}
