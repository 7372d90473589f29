using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Spine.Unity;

namespace fenlevio.application
{
	/**
	 * Each class property will be read by reflection from the dictionary and applied accordingly. 
	 * The current method of setup the quality options from ssp folder is simple and robust but has a huge drawback: 
	 * 		if a field is renamed or deleted, it will still compile!!!
	 */
	public static class QualityOptions
	{
		public static readonly Dictionary<string, object> DEFAULT_VALUES = new Dictionary<string, object>();
		public static readonly Dictionary<string, object> ciDebugOverrides = new Dictionary<string, object>();

		static QualityOptions()
		{
			// Field initializers run first, so DEFAULT_VALUES is still empty here and this only
			// sets currentProfileName to "default".
			ApplyDefaults();
		}
		
		public static string currentProfileName { get; private set; }
		
		public static bool noExplosionParticles { get; private set; }
		public static bool neverDiscardSoundCollections { get; private set; }
		
		
		// ------------------------------ CODE CUSTOMIZED ------------------------------ //
		// Skeleton animation halfFpsAnimations needed this to be static and SkeletonAnimation is not a singleton. 
		// Other applicable fields wouldn't work properly if static, thus we need to manually hardcode overrides 
		public static bool halfFpsSpineAnimations
		{
			get { return SkeletonAnimation.halfFpsAnimations; }
			private set { SkeletonAnimation.halfFpsAnimations = value; }
		}


		public static void ApplyDefaults()
		{
			Apply("default", DEFAULT_VALUES);
		}


		public static void Apply(string profileName, Dictionary<string, object> dict)
		{
			currentProfileName = profileName;
			LoadFromDictionary(dict);
		}


		[Conditional("SPIRIT_BUBBLES_CI")]
		public static void CI_ApplyDebugOverrides()
		{
			// Applied on top of the current values and leaves currentProfileName unchanged.
			LoadFromDictionary(ciDebugOverrides);
		}


		private static void LoadFromDictionary(Dictionary<string, object> dict)
		{
			foreach (var pair in dict)
			{
				// Keys must match property names exactly; a renamed property turns its key into an
				// unknown entry.
				var property = typeof(QualityOptions).GetProperty(pair.Key, BindingFlags.Static | BindingFlags.Public);
				if (property != null)
				{
					try
					{
						// A value of the wrong type throws, is logged, and the remaining entries
						// are still applied.
						property.SetValue(null, pair.Value, null);
					}
					catch (Exception e)
					{
						SBDebug.LogError($"Could not set value {pair.Key} with {pair.Value} - type is {pair.Value.GetType()}. Ex: {e}", null);
					}
				}
				else if (SbsEnvironment.CurrentEnvironment != SbsEnvironment.Environment.PRODUCTION)
				{
					SBDebug.LogError($"Could not set value {pair.Key} with {pair.Value} - type is {pair.Value.GetType()}. Property not found!", null);
				}
			}
		}
	}
}
