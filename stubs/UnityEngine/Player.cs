// Stand-in for the Unity player's engine loop: scenes by build index, the frame (Start, Update,
// coroutines, animation events, scene load) and the game clock, one fixed step a frame.
// Plain C#, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        public static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_NewScripts = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<(float time, GameObject target, string method)> s_Events = new List<(float time, GameObject target, string method)>();
        internal static int s_SceneToLoad = -1;
        internal static bool s_Constructing;
        static readonly Dictionary<int, Action> s_Scenes = new Dictionary<int, Action>();
        static int s_Frame;

        public static void AddScene(int buildIndex, Action build)
        {
            s_Scenes[buildIndex] = build;
        }

        public static void Load(int buildIndex)
        {
            // Every object is dropped on each load, since this stub has nothing like
            // DontDestroyOnLoad. In Unity, objects marked with it survive a scene load.
            s_Objects.Clear();
            s_NewScripts.Clear();
            s_Coroutines.Clear();
            s_Events.Clear();
            s_SceneToLoad = -1;
            Console.WriteLine("[scene] " + buildIndex);
            s_Scenes[buildIndex]();
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)MathF.Round(seconds * 60f); i > 0; --i)
                Frame();
        }

        // One frame, with the key that goes down or the touch that the player makes in it.
        public static void Frame(KeyCode key = KeyCode.None, Touch? touch = null)
        {
            Input.s_Key = key;
            Input.s_Touch = touch;
            Collider tapped = touch?.phase == TouchPhase.Began ? Raycast(Camera.main.ScreenPointToRay(touch.Value.position), float.PositiveInfinity) : null;
            if (tapped)
                tapped.gameObject.SendMessage("OnMouseDown");

            while (s_NewScripts.Count > 0)
            {
                MonoBehaviour script = s_NewScripts[0];
                s_NewScripts.RemoveAt(0);
                Invoke(script, "Start");
            }
            foreach (GameObject obj in s_Objects.ToArray())
                obj.SendMessage("Update");
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (!coroutine.m_Done && Ready(coroutine))
                    Step(coroutine);
            }
            s_Coroutines.RemoveAll(coroutine => coroutine.m_Done);
            foreach (var due in s_Events.FindAll(e => e.time <= Time.time))
            {
                s_Events.Remove(due);
                due.target.SendMessage(due.method);
            }
            if (s_SceneToLoad >= 0)
                Load(s_SceneToLoad);

            // The clock advances by exactly 1/60 s each frame, to match the fixed Time.deltaTime.
            // Unity's time follows real frame durations, which vary.
            Time.time = ++s_Frame / 60f;
            Input.s_Key = KeyCode.None;
            Input.s_Touch = null;
        }

        // The nearest collider on the ray, or null.
        internal static Collider Raycast(Ray ray, float maxDistance)
        {
            Collider nearest = null;
            foreach (GameObject obj in s_Objects.ToArray())
            {
                Collider collider = obj.GetComponent<Collider>();
                if (collider && collider.Raycast(ray, out RaycastHit hit, maxDistance))
                {
                    nearest = collider;
                    maxDistance = hit.distance;
                }
            }
            return nearest;
        }

        internal static Coroutine Start(Coroutine coroutine)
        {
            s_Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Step(Coroutine coroutine)
        {
            if (!coroutine.m_Routine.MoveNext())
            {
                coroutine.m_Done = true;
                return;
            }
            coroutine.m_Current = coroutine.m_Routine.Current;
            if (coroutine.m_Current is WaitForSeconds wait)
                coroutine.m_Until = Time.time + wait.m_Seconds;
        }

        static bool Ready(Coroutine coroutine)
        {
            if (coroutine.m_Current is WaitForSeconds)
                return Time.time >= coroutine.m_Until;
            if (coroutine.m_Current is Coroutine inner)
                return inner.m_Done;
            return true;
        }

        // Calls a method by name on a script, whatever its access, if the script has it.
        internal static object Invoke(object target, string methodName)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                    return method.Invoke(target, null);
            }
            return null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The load happens at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            Player.s_SceneToLoad = sceneBuildIndex;
        }
    }
}
