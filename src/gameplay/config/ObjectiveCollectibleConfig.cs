/*
 * Adds no fields to the base grid config and overrides no serialization.
 */
using System;

namespace fenlevio.gameplay.config
{
	[Serializable]
	public class ObjectiveCollectibleConfig : BaseGridConfig
	{
		public ObjectiveCollectibleConfig() { }
	}
}
