// Stand-in for UnityEngine.AndroidJavaObject, AndroidJavaClass and AndroidJavaProxy (engine
// stand-in; see README): Java calls are answered by AndroidDevice's table of Java classes. As in
// Unity, JNI exists only on the Android platform: elsewhere a call reaches no device and returns
// the default value.
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        internal readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Dispose()
        {
        }

        public void Call(string methodName, params object[] args)
        {
            Send(methodName, args);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Send(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Convert<T>(Send(methodName, args));
        }

        object Send(string methodName, object[] args)
        {
            return Application.platform == RuntimePlatform.Android ? AndroidDevice.Answer(this, methodName, args) : null;
        }

        static T Convert<T>(object value)
        {
            if (value == null)
            {
                return default(T);
            }
            return value is T t ? t : (T)System.Convert.ChangeType(value, typeof(T));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface)
        {
        }

        // The Java side calls an interface method: run the C# method of that name.
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            MethodInfo m = GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .First(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            return m.Invoke(this, args) as AndroidJavaObject;
        }
    }
}
