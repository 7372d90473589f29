// Stand-in for UnityEngine.AndroidJavaObject, AndroidJavaClass and AndroidJNI (Unity engine): there is no Java VM here; calls do nothing and answer default values.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        internal string className { get; }

        public void Call(string methodName, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public void SetStatic<T>(string fieldName, T val)
        {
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
    }

    public static class AndroidJNI
    {
        public static IntPtr FindClass(string name)
        {
            return IntPtr.Zero;
        }

        public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig)
        {
            return IntPtr.Zero;
        }

        public static int GetStaticIntField(IntPtr clazz, IntPtr fieldID)
        {
            return 0;
        }

        public static string GetStaticStringField(IntPtr clazz, IntPtr fieldID)
        {
            return null;
        }
    }
}
