/*
 * Adds only a name to the base logic data and overrides no serialization.
 */
using System;

namespace fenlevio.gameplay.config
{
	[Serializable]
	public class LogicConnectionReceiverConfig : BaseLogicConfig
	{
		public string name;
	}
}
