/*
 * Names per-level feature overrides, with None for no override.
 */
using fenlevio.application;
using fenlevio.foundation;
using Alsanor.Signals;

namespace fenlevio.gameplay.config
{
	public enum LevelFeatureOverride
	{
		None,
		SkipObjectiveDialog,
		DisableSwapBubbles,
		DisableDropAnouncementEffect,
		AllowLightAimHereTutorial
	}
}
