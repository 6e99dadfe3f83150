// Stand-in for the Unity engine: only what the game's scripts use, so that they build and a host can
// run them. Not the engine.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// True once DontDestroyOnLoad has kept this object across scene loads.
        /// </summary>
        public bool keptOnLoad;

        public static void DontDestroyOnLoad(Object target)
        {
            target.keptOnLoad = true;
        }
    }

    public class MonoBehaviour : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class GameObject : Object
    {
        public string name;
        readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

        public GameObject(string name)
        {
            this.name = name;
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Calls the method of that name, public or not, on each component that has it, as the engine
        /// calls Start or Update.
        /// </summary>
        public void SendMessage(string methodName, params object[] values)
        {
            foreach (MonoBehaviour component in components) {
                MethodInfo method = component.GetType().GetMethod(methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                method?.Invoke(component, values);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Seconds since the start; the host sets it each frame.
        /// </summary>
        public static float time;
    }
}

namespace UnityEngine.SceneManagement
{
}

namespace UnityEngine.UI
{
}
