// Stands in for the Unity engine: behaviours, their messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Start, Update, FixedUpdate and the mouse messages are found by name, private or public, and
    /// called through delegates cached for each behaviour.
    /// </summary>
    public class MonoBehaviour : Component
    {
        const BindingFlags AnyMethod = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private Dictionary<string, Action> calls;
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.routines.ForEach(r => r.done |= r.owner == this);
        }

        internal Action Method(string methodName)
        {
            if (!calls.TryGetValue(methodName, out Action call))
            {
                MethodInfo method = GetType().GetMethod(methodName, AnyMethod, null, Type.EmptyTypes, null);
                call = method == null ? null : (Action)method.CreateDelegate(typeof(Action), this);
                calls[methodName] = call;
            }
            return call;
        }

        internal void Message(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName, AnyMethod);
            if (method != null)
            {
                Engine.Call(() => method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value }));
            }
        }

        /// <summary>
        /// Readies a new or cloned behaviour: no delegates of another, not started, and, as Unity's
        /// serializer leaves them, no public or [SerializeField] list or array left null.
        /// </summary>
        internal void Init()
        {
            calls = new Dictionary<string, Action>();
            started = false;
            foreach (FieldInfo field in GetType().GetFields(AnyMethod))
            {
                bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField));
                if (serialized && field.GetValue(this) == null && (field.FieldType.IsArray || typeof(IList).IsAssignableFrom(field.FieldType)))
                {
                    field.SetValue(this, field.FieldType.IsArray
                        ? Array.CreateInstance(field.FieldType.GetElementType(), 0)
                        : Activator.CreateInstance(field.FieldType));
                }
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }
}
