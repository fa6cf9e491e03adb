// Stand-in for the Unity engine (Object, GameObject, Component, MonoBehaviour, coroutines):
// plain C# that lets the game's scripts run, not Unity's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// In this stub a reference counts as true whenever it is not null. In Unity an Object that
        /// has been destroyed also converts to false.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> m_Components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Player.s_Objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            Player.s_Constructing = true;
            T component = new T();
            Player.s_Constructing = false;
            component.gameObject = this;
            m_Components.Add(component);
            if (component is MonoBehaviour script)
                Player.s_NewScripts.Add(script);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in m_Components)
            {
                if (component is T found)
                    return found;
            }
            return null;
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform)
            {
                if (found == null)
                    found = child.GetComponentInChildren<T>();
            }
            return found;
        }

        /// <summary>
        /// A name that no script on the object defines is skipped silently here. Unity's
        /// SendMessage defaults to requiring a receiver and logs an error when none is found.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in m_Components.ToArray())
            {
                if (component is MonoBehaviour)
                    Player.Invoke(component, methodName);
            }
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/', 2);
            foreach (GameObject obj in Player.s_Objects)
            {
                Transform found = obj.name != path[0] ? null : path.Length > 1 ? obj.transform.Find(path[1]) : obj.transform;
                if (found)
                    return found.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Player.Start(new Coroutine { m_Owner = this, m_Routine = routine });
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Player.Start(new Coroutine { m_Owner = this, m_Routine = (IEnumerator)Player.Invoke(this, methodName), m_Name = methodName });
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine coroutine in Player.s_Coroutines)
            {
                if (coroutine.m_Owner == this && coroutine.m_Name == methodName)
                    coroutine.m_Done = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in Player.s_Coroutines)
            {
                if (coroutine.m_Owner == this)
                    coroutine.m_Done = true;
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_Name;
        internal object m_Current;
        internal float m_Until;
        internal bool m_Done;
    }

    public class WaitForSeconds
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }
}
