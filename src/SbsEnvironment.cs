/*
 * Maps the app's persisted environment id to one of three environments, and from there to
 * per-environment identifiers and keys. The id is read lazily through SbsEnvironmentId and cached
 * in a static field. Setting the environment converts it to its id and saves that id back. Every
 * per-environment property looks up CurrentEnvironment first, so any access may trigger the
 * initial load. An id that matches none of the three constants makes these lookups throw
 * KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SBS bundle definitions.
/// 
/// Note: New CI ID generation has to force the Dictionary to be regenerated and cleaned.
/// Otherwise the build will contain the id of the previous build, generating odd results
/// when determining environment.
/// </summary>
public static class SbsEnvironment
{
	public enum Environment 
	{
		CI, 
		STAGING, 
		PRODUCTION 
	};

	public const string ID_CI = "YOUR_SBS_ID_CI";
	public const string ID_STAGING = "YOUR_SBS_ID_STAGING";
	public const string ID_PRODUCTION = "YOUR_SBS_ID_PRODUCTION";	
	public const string TRACKING_HOST = "tracking.example/w";

	public const string PUBLIC_KEY_CI = "YOUR_CONFIG_PUBLIC_KEY_CI";
	private const string PUBLIC_KEY_STAGING = "YOUR_CONFIG_PUBLIC_KEY_STAGING";
	private const string PUBLIC_KEY_PRODUCTION = "YOUR_CONFIG_PUBLIC_KEY_PRODUCTION";

	public const string GOOGLE_PAYMENT_PUBLIC_KEY_CI = "";
	public const string GOOGLE_PAYMENT_PUBLIC_KEY_STAGING = "YOUR_GOOGLE_PAYMENT_PUBLIC_KEY_STAGING";
	public const string GOOGLE_PAYMENT_PUBLIC_KEY_PRODUCTION = "YOUR_GOOGLE_PAYMENT_PUBLIC_KEY_PRODUCTION";

	static private Dictionary<Environment, string> mapEnvToGooglePaymentPublicKey = new Dictionary<Environment, string> {
		{ Environment.CI, string.Empty }, // There is no CI version of the key, as this has to be manually set in the play dashboard. It is left to empty via this code, thus it will not be tested
		{ Environment.STAGING, GOOGLE_PAYMENT_PUBLIC_KEY_STAGING },
		{ Environment.PRODUCTION, GOOGLE_PAYMENT_PUBLIC_KEY_PRODUCTION }
	};

	/// <summary>
	/// Like the other Current properties, this is resolved through CurrentEnvironment on every read
	/// and nothing is cached.
	/// </summary>
	public static string GooglePaymentPublicKey {
		get {
			return mapEnvToGooglePaymentPublicKey[CurrentEnvironment];
		}
	}

	public const string UPDATE_URL_CI = "https://rink.hockeyapp.net/apps/YOUR_HOCKEYAPP_APP_ID";
	public const string UPDATE_URL_STAGING = "market://details?id=net.example.bubbleisland2.staging";
	public const string UPDATE_URL_PRODUCTION = "market://details?id=net.example.bubbleisland2";
	public const string GCM_SENDER_ID = "YOUR_GCM_SENDER_ID";

	/// <summary>
	/// This is the inverse of mapIdToEnv, and the two must stay in step for the CurrentEnvironment
	/// setter and getter to round-trip.
	/// </summary>
	static private Dictionary<Environment, string> mapEnvToId = new Dictionary<Environment, string> {
		{ Environment.CI, ID_CI },
		{ Environment.STAGING, ID_STAGING },
		{ Environment.PRODUCTION, ID_PRODUCTION }
	};

	/// <summary>
	/// Uses ordinal comparison, so the loaded id must match a constant exactly, including case.
	/// </summary>
	static private Dictionary<string, Environment> mapIdToEnv = new Dictionary<string, Environment>(StringComparer.Ordinal) {
		{ ID_CI, Environment.CI },
		{ ID_STAGING, Environment.STAGING },
		{ ID_PRODUCTION, Environment.PRODUCTION }
	};

	static private Dictionary<Environment, string> mapEnvToBundleIdentifer = new Dictionary<Environment, string> {
		{ Environment.CI, "net.example.bubbleisland2.ci" },
		{ Environment.STAGING,"net.example.bubbleisland2.staging" },
		{ Environment.PRODUCTION, "net.example.bubbleisland2" }
	};

	static private Dictionary<Environment, string> mapEnvToConfigPublicKey = new Dictionary<Environment, string> {
		{ Environment.CI, PUBLIC_KEY_CI },
		{ Environment.STAGING, PUBLIC_KEY_STAGING },
		{ Environment.PRODUCTION, PUBLIC_KEY_PRODUCTION }
	};
	
	static private Dictionary<Environment, string> mapEnvToFacebookId = new Dictionary<Environment, string> {
		{ Environment.CI, "YOUR_FACEBOOK_APP_ID_CI" },
		{ Environment.STAGING, "YOUR_FACEBOOK_APP_ID_STAGING" },
		{ Environment.PRODUCTION, "YOUR_FACEBOOK_APP_ID_PRODUCTION" },
	};	

	private static string _currentId;
	public static string CurrentId {
		get {
			// A null or empty cache triggers a load on each read until a non-empty id is obtained.
			if (string.IsNullOrEmpty(_currentId)) {
				_currentId = SbsEnvironmentId.Load().id;
			}
			return _currentId;
		}
		// The setter is private, so the id changes only through the CurrentEnvironment setter,
		// which also persists it.
		private set {
			_currentId = value;
			SbsEnvironmentId.CreateAndSave(CurrentId);
        }
	}
	
	public static Environment CurrentEnvironment {
		get {
			// Throws if the cached id is none of the three constants.
			return mapIdToEnv[CurrentId];
		}
		set { 
			// Goes through the CurrentId setter so the choice is both cached and saved; for
			// example, setting STAGING stores ID_STAGING.
			CurrentId = mapEnvToId[value];
		}		
	}

	public static string CurrentBundleIdentifier {
		get {
			return mapEnvToBundleIdentifer[CurrentEnvironment];
		}
	}

	public static string CurrentConfigPublicKey {
		get {
			return mapEnvToConfigPublicKey[CurrentEnvironment];
		}
	}

	public static string CurrentFacebookId {
		get {
			return mapEnvToFacebookId[CurrentEnvironment];
		}
	}
}
