// Stand-in for UnityEngine.MonoBehaviour (Unity engine): coroutines (by IEnumerator, or by method name
// with one argument), StopCoroutine by name, StopAllCoroutines, print; and the messages sent by name
// through reflection (public or private, in the class or its bases), as Unity sends Awake, Update...
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Begin(routine, null);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, 1) ?? Messages.Find(GetType(), methodName, 0);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            return Begin(Messages.Invoke(this, m, args) as IEnumerator, methodName);
        }

        // Runs the routine to its first yield at once; the frame loop resumes it.
        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (routine == null || destroyed)
            {
                return null;
            }
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, methodName);
            EngineHost.coroutines.Add(c);
            EngineHost.Advance(c);
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in EngineHost.coroutines)
            {
                if (c.owner == this && c.methodName == methodName)
                {
                    c.done = true;
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineHost.coroutines)
            {
                if (c.owner == this)
                {
                    c.done = true;
                }
            }
        }
    }

    // Messages by name. Send is also how SYSTEMS delivers OnTriggerEnter, OnCollisionEnter/Exit, OnPostRender.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        // The most derived instance method of that name taking argCount parameters.
        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (!cache.TryGetValue(key, out MethodInfo found))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
                {
                    found = Array.Find(t.GetMethods(flags), m => m.Name == name && m.GetParameters().Length == argCount);
                }
                cache[key] = found;
            }
            return found;
        }

        // Calls the method; an exception is logged and the frame goes on.
        internal static object Invoke(Component target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        // The message on one component: with the arguments, else without any; an IEnumerator it returns
        // runs as a coroutine (as `IEnumerator Start()` does in Unity).
        internal static void Call(Component target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name, args.Length);
            if (m == null && args.Length > 0)
            {
                m = Find(target.GetType(), name, 0);
                args = null;
            }
            if (m != null && Invoke(target, m, args) is IEnumerator routine && target is MonoBehaviour mb)
            {
                mb.StartCoroutine(routine);
            }
        }

        // The message on every component of a live object of the scene.
        internal static void Send(GameObject go, string name, params object[] args)
        {
            if (!go || !go.InScene)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (!c.destroyed)
                {
                    Call(c, name, args);
                }
            }
        }
    }
}
