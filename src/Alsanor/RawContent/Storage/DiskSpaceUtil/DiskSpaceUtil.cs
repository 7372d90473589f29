/*
 * Reports free bytes on the device's data partition by calling Android's StatFs through Unity's
 * JNI bridge; the public method always takes the Android path.
 */
namespace Alsanor.RawContent.Storage.DiskSpaceUtil
{
    using System;
    using UnityEngine;

    public static class DiskSpaceUtil
    {
        public static ulong GetFreeDiskSpace()
        {
            return GetFreeDiskSpaceAndroid();
        }

        private static ulong GetFreeDiskSpaceAndroid()
        {
            var environmentClass = new AndroidJavaClass("android.os.Environment");
            var dataDirObject = environmentClass.CallStatic<AndroidJavaObject>("getDataDirectory");
            string dataDirPath = dataDirObject.Call<string>("getAbsolutePath");
            var statFsObject = new AndroidJavaObject("android.os.StatFs", dataDirPath);
            ulong freeSpace = 0;
            // The getters ending in Long exist only from API level 18, so older devices fall back
            // to the int versions.
            if (GetAndroidSDKLevel() >= 18) //JELLY_BEAN_MR2 or later
            {
                long blockCount = statFsObject.Call<long>("getAvailableBlocksLong");
                long blockSize = statFsObject.Call<long>("getBlockSizeLong");
                freeSpace = (ulong) (blockCount * blockSize);
            }
            else
            {
                int blockCount = statFsObject.Call<int>("getAvailableBlocks");
                int blockSize = statFsObject.Call<int>("getBlockSize");
                // Each int is widened before multiplying so the product cannot overflow 32 bits:
                // 1,000,000 blocks of 4096 bytes give 4,096,000,000, past int's limit.
                freeSpace = (ulong) blockCount * (ulong) blockSize;
            }

            return freeSpace;
        }

        private static int GetAndroidSDKLevel()
        {
            var clazz = AndroidJNI.FindClass("android/os/Build$VERSION");
            // Signature "I" selects the static int field SDK_INT on Build.VERSION.
            var fieldID = AndroidJNI.GetStaticFieldID(clazz, "SDK_INT", "I");
            var sdk_int = AndroidJNI.GetStaticIntField(clazz, fieldID);
            return sdk_int;
        }
    }
}
