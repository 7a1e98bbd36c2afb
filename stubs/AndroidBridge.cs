// Stand-in for Unity's Android bridge (AndroidJavaClass / AndroidJavaObject): there is no Java side,
// calls are logged and recorded and give default results.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // Every call made through the bridge, as "Class.method" (static) or "Class#method" (instance).
        public static List<string> calls = new List<string>();

        protected string _className;

        public AndroidJavaObject(string className)
        {
            _className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            record(_className + "#" + methodName, args);
        }

        protected static void record(string call, object[] args)
        {
            calls.Add(call);
            Debug.Log("[Android] " + call + "(" + string.Join(", ", args) + ")");
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        // A Java object result is a plain object of this class's name; other results are defaults.
        public T CallStatic<T>(string methodName, params object[] args)
        {
            record(_className + "." + methodName, args);
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(_className);
            }
            return default(T);
        }
    }
}
