// Stand-in for the Unity engine, not the engine itself: objects, components, their messages and coroutines,
// only as far as the game's scripts, the player and the tests use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        [NonSerialized] internal bool m_Destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.m_Destroyed;
            bool bNull = (object)b == null || b.m_Destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)Host.Clone(original as GameObject, null);
        }

        /// <summary>
        /// The rotation argument is ignored in this stub, whereas Unity gives the clone that
        /// rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)(Object)Host.Clone(original as GameObject, position);
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Host.s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        public static void DestroyImmediate(Object obj) { Host.Kill(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            go.m_Keep = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.s_Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.m_Components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> m_Components = new List<Component>();
        [NonSerialized] internal bool m_Active = true, m_Keep, m_Asset;
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Host.Add(this);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get { return m_Active && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == m_Active) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (was != activeInHierarchy) Host.Activated(this, !was);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = Activator.CreateInstance<T>();
            Attach(c);
            if (!Host.s_Building && !m_Asset && activeInHierarchy && c is MonoBehaviour mb) Host.Wake(mb);
            return c;
        }

        public T GetComponent<T>() { return m_Components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() { return Family(this).SelectMany(go => go.m_Components.OfType<T>()).ToArray(); }

        static IEnumerable<GameObject> Family(GameObject go)
        {
            if (!go.activeInHierarchy) yield break;
            yield return go;
            foreach (Transform child in go.transform.m_Children.ToList())
                foreach (GameObject g in Family(child.gameObject)) yield return g;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Host.s_Objects.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (value == m_Enabled) return;
                m_Enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && mb.m_Awoken && gameObject.activeInHierarchy) Host.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken, m_Started;
        [NonSerialized] internal List<Coroutine> m_Coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(routine);
            m_Coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            m_Coroutines.RemoveAll(c => c.m_Stack.Contains(routine) && c.Stop());
        }

        public void StopAllCoroutines()
        {
            m_Coroutines.ForEach(c => c.Stop());
            m_Coroutines.Clear();
        }
    }

    public sealed class Coroutine
    {
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        Coroutine m_WaitFor;
        float m_WaitUntil = float.MinValue;
        int m_Frame = -1;

        internal Coroutine(IEnumerator routine) { m_Stack.Push(routine); }

        internal bool Stop() { return m_Done = true; }

        internal void Step()
        {
            if (m_Done || m_Frame == Time.frameCount || (m_WaitFor != null && !m_WaitFor.m_Done) || Time.time < m_WaitUntil) return;
            m_Frame = Time.frameCount;
            m_WaitFor = null;
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                try
                {
                    if (!top.MoveNext())
                    {
                        m_Stack.Pop();
                        m_Done = m_Stack.Count == 0;
                        continue;
                    }
                }
                catch (Exception e)
                {
                    m_Done = true;
                    Host.Log(e);
                    return;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                if (current is Coroutine other)
                {
                    if (other.m_Done) continue;
                    m_WaitFor = other;
                }
                if (current is WaitForSeconds wait) m_WaitUntil = Time.time + wait.m_Seconds;
                return;
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> m_Children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        Vector3 m_Rotation;

        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                Vector3 world = position;
                if (m_Parent != null) m_Parent.m_Children.Remove(this);
                m_Parent = value;
                if (value != null) value.m_Children.Add(this);
                position = world;
            }
        }

        internal Vector3 lossyScale { get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); } }

        /// <summary>
        /// Only the parent's position and scale are applied here, not the parent's rotation as in
        /// Unity.
        /// </summary>
        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, localPosition); }
            set
            {
                if (m_Parent == null) { localPosition = value; return; }
                Vector3 d = value - m_Parent.position, s = m_Parent.lossyScale;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index) { return m_Children[index]; }

        public IEnumerator GetEnumerator() { return m_Children.ToList().GetEnumerator(); }

        /// <summary>
        /// The relativeTo argument is ignored, so the offset is always added in world space; Unity
        /// with Space.Self moves along the transform's own rotated axes.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo = Space.Self) { position = position + translation; }

        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) { Translate(new Vector3(x, y, z), relativeTo); }

        /// <summary>
        /// Rotation is only summed into a private field that no member reads, so it never turns the
        /// object or moves its children, unlike Unity.
        /// </summary>
        public void Rotate(float x, float y, float z) { m_Rotation = m_Rotation + new Vector3(x, y, z); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
