/*
 * Reads the static SDK_INT and RELEASE fields of android.os.Build$VERSION through JNI and combines
 * them into one yes-or-no answer on whether notification text can use emoji.
 */
using System;

using UnityEngine;

public static class AndroidNotificationHelper
{
	public static bool AreEmojiSupported()
	{
		bool val = false;
		IntPtr build = AndroidJNI.FindClass( "android/os/Build$VERSION" );

		IntPtr sdkField = AndroidJNI.GetStaticFieldID( build, "SDK_INT", "I" );
		int sdk = AndroidJNI.GetStaticIntField( build, sdkField );

		IntPtr versionField = AndroidJNI.GetStaticFieldID( build, "RELEASE", "Ljava/lang/String;" );
		string version = AndroidJNI.GetStaticStringField( build, versionField );

		// API 24+ and Marshmallow 6.0.1 devices support emojis
		val = sdk > 23 || ( sdk == 23 && version.Contains( "6.0.1" ) );

		return val;
	}
}
