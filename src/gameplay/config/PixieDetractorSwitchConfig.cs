/*
 * Adds nothing to BaseGridGroupReferencingSwitchConfig; every member comes from that base.
 */
namespace fenlevio.gameplay.config {
	[System.Serializable]
	public class PixieDetractorSwitchConfig : BaseGridGroupReferencingSwitchConfig {}
}
