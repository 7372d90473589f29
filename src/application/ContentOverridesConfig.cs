/*
 * Declares the serializable shapes of content overrides. Each value-carrying override is a
 * wrapper: a subclass of BaseOverrideWrapper that pairs a value with an isEnabled flag.
 * ContentOverridesSlot groups string-keyed dictionaries of level tier, monument, builder and city
 * config overrides. None of these dictionaries is initialized here.
 */
namespace fenlevio.application
{
	using System;
	using System.Collections.Generic;
	using city.config;

	[Serializable]
	public abstract class BaseOverrideWrapper
	{
		/// <summary>
		/// Shared by every wrapper subclass; the value next to it is kept whether or not this flag
		/// is set.
		/// </summary>
		public bool isEnabled;
	}

	[Serializable]
	public class IntOverrideWrapper : BaseOverrideWrapper
	{
		public int value;
	}

	[Serializable]
	public class StringOverrideWrapper : BaseOverrideWrapper
	{
		public string value;
	}

	[Serializable]
	public class ResourceListWrapper : BaseOverrideWrapper
	{
		public List<Resource> value;
	}

	[Serializable]
	public class LevelTierOverrides
	{
		public StringOverrideWrapper levelName = new StringOverrideWrapper();
		public IntOverrideWrapper numberOfShots = new IntOverrideWrapper();
		public IntOverrideWrapper objectiveGoal = new IntOverrideWrapper();
		/// <summary>
		/// Unlike the wrapper fields above, this field and BuilderOverrides.tier start out null.
		/// </summary>
		public ResourceRewards resourceRewards;
	}

	[Serializable]
	public class MonumentOverrides
	{
		public ResourceListWrapper rebuildPrice = new ResourceListWrapper();
	}

	[Serializable]
	public class BuilderOverrides
	{
		public IntOverrideWrapper tier;
	}

	[Serializable]
	public class CityConfigOverrideWrapper : BaseOverrideWrapper
	{
		public CityConfig cityConfig;
	}

	[Serializable]
	public class ContentOverridesSlot
	{
		public Dictionary<string, LevelTierOverrides> levelTierOverrides;
		public Dictionary<string, MonumentOverrides> monumentOverrides;
		public Dictionary<string, BuilderOverrides> builderOverrides;
		public Dictionary<string, CityConfigOverrideWrapper> cityConfigOverrides;
	}
}
