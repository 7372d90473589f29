// Stand-in for UnityEngine.AndroidJavaObject, AndroidJavaClass and AndroidJNI (Unity engine): there is no Java VM here; the free space
// of the data folder (android.os.Environment, java.io.File, android.os.StatFs) is answered from this machine, the time since boot
// (android.os.SystemClock.elapsedRealtime) is the player loop's real time, other calls do nothing and answer default values.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>The block size StatFs answers with.</summary>
        const long BlockSize = 4096;

        readonly object[] args;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
        }

        internal string className { get; }

        public void Call(string methodName, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Answer<T>(methodName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Answer<T>(methodName);
        }

        /// <summary>
        /// The data directory is Application.persistentDataPath; StatFs on a path answers the free space of the volume of this
        /// machine that holds it.
        /// </summary>
        T Answer<T>(string methodName)
        {
            object answer = null;
            switch (className + "." + methodName)
            {
                case "android.os.Environment.getDataDirectory": answer = new AndroidJavaObject("java.io.File", Application.persistentDataPath); break;
                case "java.io.File.getAbsolutePath": answer = Path.GetFullPath((string)args[0]); break;
                case "android.os.StatFs.getBlockSize": answer = (int)BlockSize; break;
                case "android.os.StatFs.getBlockSizeLong": answer = BlockSize; break;
                case "android.os.StatFs.getAvailableBlocks": answer = (int)Math.Min(int.MaxValue, FreeBytes((string)args[0]) / BlockSize); break;
                case "android.os.StatFs.getAvailableBlocksLong": answer = FreeBytes((string)args[0]) / BlockSize; break;
                case "android.os.SystemClock.elapsedRealtime": answer = (long)(Time.realtimeSinceStartup * 1000); break;
            }
            return answer is T value ? value : default(T);
        }

        static long FreeBytes(string path)
        {
            string full = AsFolder(Path.GetFullPath(path));
            DriveInfo volume = DriveInfo.GetDrives()
                .Where(d => full.StartsWith(AsFolder(d.RootDirectory.FullName), StringComparison.Ordinal))
                .OrderByDescending(d => d.RootDirectory.FullName.Length).First();
            return volume.AvailableFreeSpace;
        }

        static string AsFolder(string path) => path.EndsWith(Path.DirectorySeparatorChar) ? path : path + Path.DirectorySeparatorChar;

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
