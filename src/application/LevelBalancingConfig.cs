/*
 * Holds a string-keyed map to integer balancing values for levels.
 */
namespace fenlevio.application
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using city.config;

	[Serializable]
	public class LevelBalancingConfig : IConfig
	{
		public Dictionary<string, int> levelBalancing = new Dictionary<string, int>();
	}
}
