/*
 * Names each tutorial popup, with None for no popup. Members are numbered implicitly from zero in
 * declaration order.
 */
namespace fenlevio.gameplay
{
	public enum TutorialPopupType
	{
		None,
		MatchThree,
		BubbleBounce,
		ChainReaction,
		GoldenHinge,
		Collectible,
		Companion,
		ObjectiveBalloonBlock,
		ObjectiveBalloonBounce,
		ObjectiveFire,
		Hinge,
		PigeonHouseDestruction,
		PigeonHouseHinge,
		Pixies,
		RemoveHingeBoostUnlimited,
		FireballBoostUnlimited,
		BombRushBoostUnlimited,
		PigeonHouseShell
	}
}
