/*
 * Identifiers for popup, overlay and purchase tutorials, grouped by their name prefix.
 */
using System;
using fenlevio.foundation;

namespace fenlevio.gameplay.config
{
    /// <summary>
    /// Lists the available tutorials.
    /// </summary>
    [Serializable]
    public enum TutorialName
    {
        /// <summary>
        /// Only None has an explicit value. Every later member takes the previous value plus one,
        /// so inserting or reordering members changes the integers of all members after it, which
        /// matters wherever the integer form is stored.
        /// </summary>
        None = 0,
        OverlayAimHere,
        PopupMatchThree,
        PopupBubbleBounce,
        PopupChainReaction,
        PopupGoldenHinge,
        OverlayBubbleSwap,
        PopupCollectible,
        PopupCompanion,
        PopupObjectiveBalloonBlock,
        PopupObjectiveBalloonBounce,
        PopupObjectiveFire,
        PopupRemoveHingeBoost,
		PopupFireballBoost,
		PopupBombRushBoost,
        PopupHinge,
        PopupPigeonHouseDestruction,
        PopupPigeonHouseHinge,
		LightOverlayAimHere,
		LightOverlayBubbleSwap,
        PopupPixies,
		PopupUnlimitedRemoveHingeBoost,
		PopupUnlimitedFireballBoost,
		PopupUnlimitedBombRushBoost,
        PurchaseRemoveHingeBoost,
		PurchaseFireballBoost,
		PurchaseBombRushBoost,
        PopupPigeonHouseShell
    }
}
