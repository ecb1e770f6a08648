// Stand-in for the Unity engine (not Unity itself): AndroidJavaClass calls the static method of the
// C# stand-in class whose full name is the Java class name; UnityPlayer.UnitySendMessage delivers a
// device's answer to a named object at the start of the next frame, as the device does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected Type javaClass;

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return (ReturnType)Invoke(methodName, args);
        }

        object Invoke(string methodName, object[] args)
        {
            MethodInfo m = javaClass.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null)
            {
                throw new MissingMethodException(javaClass.FullName, methodName);
            }
            try
            {
                return m.Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>();

        /// <summary>The class in these assemblies or in those they reference, loaded as needed.</summary>
        static Type Find(string className, IEnumerable<Assembly> assemblies, HashSet<string> seen)
        {
            foreach (Assembly a in assemblies)
            {
                if (!seen.Add(a.FullName)) continue;
                Type type = a.GetType(className) ?? Find(className, a.GetReferencedAssemblies().Select(Assembly.Load), seen);
                if (type != null) return type;
            }
            return null;
        }

        public AndroidJavaClass(string className)
        {
            if (!classes.TryGetValue(className, out javaClass))
            {
                javaClass = classes[className] = Find(className, AppDomain.CurrentDomain.GetAssemblies(), new HashSet<string>());
            }
            if (javaClass == null)
            {
                throw new TypeLoadException("java.lang.ClassNotFoundException: " + className);
            }
        }
    }
}

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            UnityEngine.Loop.Post(() =>
            {
                UnityEngine.GameObject go = UnityEngine.GameObject.Find(objectName);
                if (go == null)
                {
                    UnityEngine.Debug.LogError("UnitySendMessage: no object " + objectName);
                    return;
                }
                go.SendMessage(methodName, message);
            });
        }
    }
}
