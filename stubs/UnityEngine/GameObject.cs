// Stand-in for the Unity engine: the creature object, its components and the delivery of messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component
    {
        public GameObject gameObject { get; internal set; }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// The creature's Animation component, or null when it has none.
        /// </summary>
        public Animation animation
        {
            get { return (Animation)gameObject.components.Find(c => c is Animation); }
        }
    }

    public class GameObject
    {
        internal readonly List<Component> components = new List<Component>();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Calls the method of that name on each behaviour, whatever its access, looking in the
        /// behaviour's class first and then in its base classes, as the engine does.
        /// </summary>
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>())
            {
                for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (method != null)
                    {
                        method.Invoke(behaviour, null);
                        received = true;
                        break;
                    }
                }
            }
            if (!received)
            {
                Console.Error.WriteLine("SendMessage {0} has no receiver!", methodName);
            }
        }
    }
}
