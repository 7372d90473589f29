/*
 * Adds no members to its grid-group-referencing switch base and is only a distinct type.
 */
using System;

namespace fenlevio.gameplay.config
{
	[Serializable]
	public class HingeAttractorSwitchConfig : BaseGridGroupReferencingSwitchConfig { }
}
