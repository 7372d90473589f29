/*
 * Describes one reward as a serializable type name plus an amount, an optional item id, an
 * optional alternative reward and an optional unrolled type, and converts it into the game's typed
 * enums. Every typed query first parses the stored string through GetRewardType, then compares it
 * or maps it through a switch; unmapped values log an error and return a fixed fallback instead of
 * throwing. RewardItemTypeHelper supplies the reverse mappings from boost, resource, timed-reward
 * and gift-link types, the category predicates the properties rely on, and the analytics currency
 * names.
 */
using System;
using UnityEngine;

namespace fenlevio.application
{	
	[Serializable]
	public class RewardItemConfig
	{
		/// <summary>
		/// Stored as the RewardItemType name and parsed on every typed query, so a misspelled name
		/// fails only when read.
		/// </summary>
		public string type = RewardItemType.None.ToString();
		public int amount = 0;
		public string itemId = String.Empty;
		/// <summary>
		/// Nested reward of the same shape; ToString prints it recursively, and null prints as
		/// empty.
		/// </summary>
		public RewardItemConfig alternative;
		/// <summary>
		/// Separate from type; HasUnrolledRewardType treats null, empty or "None" as absent.
		/// </summary>
		public string unrolledType = RewardItemType.None.ToString();

		public RewardItemConfig()
		{
		}

		/// <summary>
		/// Stores the enum's name, so GetRewardType round-trips it back to the same value.
		/// </summary>
		public RewardItemConfig(RewardItemType type, int amount)
		{
			this.type = type.ToString();
			this.amount = amount;
		}

		public RewardItemType GetRewardType()
		{
			RewardItemType rewardType;
			// The parse result is not checked, so an unparseable string yields whatever value
			// TryParseEnum leaves in the out parameter.
			EnumUtils.TryParseEnum(this.type, out rewardType);
			return rewardType;
		}

		public RewardItemType GetUnrolledRewardType()
		{
			RewardItemType rewardType;
			EnumUtils.TryParseEnum(this.unrolledType, out rewardType);
			return rewardType;
		}

		public bool HasUnrolledRewardType()
		{
			// Requires both checks because a deserialized field may be null or empty, while the
			// default is the string "None".
			return !String.IsNullOrEmpty(unrolledType) && !unrolledType.Equals(RewardItemType.None.ToString());
		}

		public override string ToString()
		{
			// string.Format prints a null alternative as empty, e.g. "[Coins 100 ()]", and a
			// non-null one through its own ToString.
			return string.Format ("[{0} {1} ({2})]", this.type, this.amount, this.alternative);
		}

		/// <summary>
		/// This and the following category properties re-parse the type string on every access;
		/// nothing is cached.
		/// </summary>
		public bool IsResource
		{
			get
			{
				RewardItemType rewardType = this.GetRewardType ();
				return RewardItemTypeHelper.IsResourceType (rewardType);
			}
		}

		public bool IsBoost
		{
			get
			{
				RewardItemType rewardType = this.GetRewardType ();
				return RewardItemTypeHelper.IsBoostType (rewardType);
			}
		}

		public bool IsTimedReward
		{
			get
			{
				RewardItemType rewardType = this.GetRewardType ();
				return RewardItemTypeHelper.IsTimedRewardType (rewardType);
			}
		}

		public bool IsUnlimitedLives
		{
			get
			{
				return GetRewardType () == RewardItemType.UnlimitedLives;
			}
		}

		public bool IsLives
		{
			get
			{
				return GetRewardType () == RewardItemType.Lives;
			}
		}

		public bool IsHat
		{
			get
			{
				return GetRewardType () == RewardItemType.Hat;
			}
		}

		public bool IsQuestCollectible
		{
			get
			{
				return GetRewardType () == RewardItemType.QuestCollectible;
			}
		}

		public bool IsCollectable
		{
			get
			{
				RewardItemType rewardType = this.GetRewardType ();
				return RewardItemTypeHelper.IsCollectable (rewardType);
			}
		}

		/// <summary>
		/// Checks the main type against the "at least" collectable types, not unrolledType.
		/// </summary>
		public bool IsUnrolledCollectable
		{
			get
			{
				RewardItemType rewardType = this.GetRewardType ();
				return RewardItemTypeHelper.IsUnrolledCollectable (rewardType);
			}
		}

		/// <summary>
		/// Only the four concrete collectable types map; anything else logs an error and falls back
		/// to CollectionsRarity.C.
		/// </summary>
		public CollectionsRarity GetCollectionsRarity()
		{
			RewardItemType rewardType = this.GetRewardType ();
			switch (rewardType)
			{
			case RewardItemType.CollectableCommon:
				return CollectionsRarity.C;
			case RewardItemType.CollectableRare:
				return CollectionsRarity.R;
			case RewardItemType.CollectableEpic:
				return CollectionsRarity.E;
			case RewardItemType.CollectableLegendary:
				return CollectionsRarity.L;
			default:
				SBDebug.LogError ("Cant get collections rarity from reward type", rewardType.ToString());
				return CollectionsRarity.C;
			}
		}

		/// <summary>
		/// Non-boost types log an error and fall back to RemoveHinge, so check IsBoost first to
		/// avoid a misleading result.
		/// </summary>
		public gameplay.BoostType GetBoostType()
		{
			RewardItemType rewardType = this.GetRewardType ();
			switch(rewardType)
			{
			case RewardItemType.FireballBoosts:
				return gameplay.BoostType.Fireball;
			case RewardItemType.BombRushBoosts:
				return gameplay.BoostType.BombRush;
			case RewardItemType.RemoveHingeBoosts:
				return gameplay.BoostType.RemoveHinge;
			default:
				SBDebug.LogError("Cant get boost type from reward type", rewardType.ToString());
				return gameplay.BoostType.RemoveHinge;
			}
		}
		
		/// <summary>
		/// Non-resource types log an error and fall back to Common; IsResource tells the cases
		/// apart.
		/// </summary>
		public Resource.Type GetResourceType()
		{
			RewardItemType rewardType = this.GetRewardType ();
			switch(rewardType)
			{
			case RewardItemType.CommonResource:
				return Resource.Type.Common;
			case RewardItemType.RareResource:
				return Resource.Type.Rare;
			case RewardItemType.EpicResource:
				return Resource.Type.Epic;
			default:
				SBDebug.LogError ("Cant get resource type from reward type.", rewardType.ToString());
				return Resource.Type.Common;
			}
		}

		/// <summary>
		/// Unlike the other converters, the fallback here is the explicit TimedRewardType.None
		/// value.
		/// </summary>
		public TimedRewardType GetTimedRewardType()
		{
			RewardItemType rewardType = this.GetRewardType ();
			switch (rewardType)
			{
			case RewardItemType.TimedRewardBoosterMagnet:
				return TimedRewardType.BoosterMagnet;
			case RewardItemType.TimedRewardBoosterFireball:
				return TimedRewardType.BoosterFireball;
			case RewardItemType.TimedRewardBoosterBomb:
				return TimedRewardType.BoosterBomb;
			case RewardItemType.TimedRewardDoubleCoin:
				return TimedRewardType.DoubleCoins;
			case RewardItemType.TimedRewardDoubleResource:
				return TimedRewardType.DoubleResources;
			default:
				SBDebug.LogError("Cant get timed reward type from reward type.", rewardType.ToString());
				return TimedRewardType.None;
			}
		}

		public Resource GetResource()
		{
			// Goes through GetResourceType, so a non-resource reward becomes a Common resource of
			// the same amount after logging an error.
			var resource = new Resource (this.GetResourceType (), this.amount);
			return resource;
		}

		/// <summary>
		/// amount is read as minutes; isDouble doubles it, e.g. 30 becomes TimeSpan of 60 minutes.
		/// </summary>
		public TimeSpan GetTimedRewardTimeAdded(bool isDouble)
		{
			int amountTimeAdded = this.amount;
			if (isDouble)
			{
				amountTimeAdded *= 2;
			}
			return TimeSpan.FromMinutes(amountTimeAdded);
		}
	}

	/// <summary>
	/// Reverse mappings into RewardItemType plus category predicates; each converter logs and
	/// returns None for unmapped input.
	/// </summary>
	public static class RewardItemTypeHelper
	{
		public static RewardItemType FromBoostType(gameplay.BoostType boostType)
		{
			switch (boostType)
			{
			case gameplay.BoostType.None:
				return RewardItemType.None;
			case gameplay.BoostType.RemoveHinge:
				return RewardItemType.RemoveHingeBoosts;
			case gameplay.BoostType.Fireball:
				return RewardItemType.FireballBoosts;
			case gameplay.BoostType.BombRush:
				return RewardItemType.BombRushBoosts;
			default:
				SBDebug.LogError("Boost type to reward item type mapping not found for " + boostType.ToString());
				return RewardItemType.None;
			}
		}
		
		public static RewardItemType FromResourceType(Resource.Type resourceType)
		{
			switch(resourceType)
			{
			case Resource.Type.Common:
				return RewardItemType.CommonResource;
			case Resource.Type.Rare:
				return RewardItemType.RareResource;
			case Resource.Type.Epic:
				return RewardItemType.EpicResource;
			default:
				SBDebug.LogError("Resource type to reward item type mapping not found for " + resourceType.ToString());
				return RewardItemType.None;
			}
		}

		public static RewardItemType FromTimedRewardType(TimedRewardType timedRewardType)
		{
			switch(timedRewardType)
			{
			case TimedRewardType.BoosterMagnet:
				return RewardItemType.TimedRewardBoosterMagnet;
			case TimedRewardType.BoosterFireball:
				return RewardItemType.TimedRewardBoosterFireball;
			case TimedRewardType.BoosterBomb:
				return RewardItemType.TimedRewardBoosterBomb;
			case TimedRewardType.DoubleCoins:
				return RewardItemType.TimedRewardDoubleCoin;
			case TimedRewardType.DoubleResources:
				return RewardItemType.TimedRewardDoubleResource;
			default:
				SBDebug.LogError("Timed reward type to reward item type mapping not found for " + timedRewardType.ToString());
				return RewardItemType.None;
			}
		}

		/// <summary>
		/// Spin tickets map to AdWheelSpin and coin-wheel tickets to CoinWheelSpin; unlisted
		/// gift-link types log and return None.
		/// </summary>
		public static RewardItemType FromGiftLinkType(GiftLinkReward.Type giftLinkType)
		{
			switch (giftLinkType)
			{
			case GiftLinkReward.Type.Coins:
				return RewardItemType.Coins;
			case GiftLinkReward.Type.Lives:
				return RewardItemType.Lives;
			case GiftLinkReward.Type.UnlimitedLives:
				return RewardItemType.UnlimitedLives;
			case GiftLinkReward.Type.RemoveHinge:
				return RewardItemType.RemoveHingeBoosts;
			case GiftLinkReward.Type.Fireballs:
				return RewardItemType.FireballBoosts;
			case GiftLinkReward.Type.BombRush:
				return RewardItemType.BombRushBoosts;
			case GiftLinkReward.Type.CommonResources:
				return RewardItemType.CommonResource;
			case GiftLinkReward.Type.RareResources:
				return RewardItemType.RareResource;
			case GiftLinkReward.Type.EpicResources:
				return RewardItemType.EpicResource;
			case GiftLinkReward.Type.SpinTickets:
				return RewardItemType.AdWheelSpin;
			case GiftLinkReward.Type.CoinWheelSpinTickets:
				return RewardItemType.CoinWheelSpin;
			case GiftLinkReward.Type.QuestCollectibles:
				return RewardItemType.QuestCollectible;
			case GiftLinkReward.Type.CollectableCommon:
				return RewardItemType.CollectableCommon;
			case GiftLinkReward.Type.CollectableRare:
				return RewardItemType.CollectableRare;
			case GiftLinkReward.Type.CollectableEpic:
				return RewardItemType.CollectableEpic;
			case GiftLinkReward.Type.CollectableLegendary:
				return RewardItemType.CollectableLegendary;
			default:
				SBDebug.LogError("GIFTLINKS: Unsupported reward type: " + giftLinkType);
				return RewardItemType.None;
			}
		}

		/// <summary>
		/// These predicates define which types the IsTimedReward, IsBoost, IsResource,
		/// IsCollectable and IsUnrolledCollectable properties accept; adding an enum member needs a
		/// matching update here.
		/// </summary>
		public static bool IsTimedRewardType(RewardItemType rewardType)
		{
			return rewardType == RewardItemType.TimedRewardBoosterMagnet ||
				rewardType == RewardItemType.TimedRewardBoosterFireball ||
				rewardType == RewardItemType.TimedRewardBoosterBomb ||
				rewardType == RewardItemType.TimedRewardDoubleCoin ||
				rewardType == RewardItemType.TimedRewardDoubleResource;
		}

		public static bool IsBoostType(RewardItemType rewardType)
		{
			return rewardType == RewardItemType.FireballBoosts ||
				rewardType == RewardItemType.RemoveHingeBoosts ||
				rewardType == RewardItemType.BombRushBoosts;
		}

		public static bool IsResourceType(RewardItemType rewardType)
		{
			return rewardType == RewardItemType.CommonResource ||
				rewardType == RewardItemType.RareResource ||
				rewardType == RewardItemType.EpicResource;
		}

		public static bool IsCollectable(RewardItemType rewardType)
		{
			return rewardType == RewardItemType.CollectableCommon ||
				rewardType == RewardItemType.CollectableRare ||
				rewardType == RewardItemType.CollectableEpic || 
				rewardType == RewardItemType.CollectableLegendary;
		}

		public static bool IsUnrolledCollectable(RewardItemType rewardType)
		{
			return rewardType == RewardItemType.CollectableAtLeastCommon ||
				rewardType == RewardItemType.CollectableAtLeastRare ||
				rewardType == RewardItemType.CollectableAtLeastEpic || 
				rewardType == RewardItemType.CollectableAtLeastLegendary;
		}

		/// <summary>
		/// Types with no case here, such as the "at least" collectable types, log a warning and
		/// return an empty string, the same result as None.
		/// </summary>
		public static string GetIncomeTrackingCurrency(RewardItemType type)
		{
			switch (type)
			{
			case RewardItemType.None:
				return String.Empty;
			case RewardItemType.Coins:
				return "coins";
			case RewardItemType.Lives:
				return "lives";
			case RewardItemType.CommonResource:
				return "resource1";
			case RewardItemType.RareResource:
				return "resource2";
			case RewardItemType.EpicResource:
				return "resource3";
			case RewardItemType.UnlimitedLives:
				return "unlimited_lives";
			case RewardItemType.RemoveHingeBoosts:
				return "bst_rm_hinge";
			case RewardItemType.FireballBoosts:
				return "bst_fireball";
			case RewardItemType.BombRushBoosts:
				return "bst_bmb_rsh";
			case RewardItemType.Hat:
				return "hat";
			case RewardItemType.AdWheelSpin:
				return "ad_wheel_spin";
			case RewardItemType.CoinWheelSpin:
				return "coin_wheel_spin";
			case RewardItemType.QuestCollectible:
				return "quest_collectible";
			case RewardItemType.TimedRewardBoosterMagnet:
				return "timed_free_bst_rm_hinge";
			case RewardItemType.TimedRewardBoosterFireball:
				return "timed_free_bst_fireball";
			case RewardItemType.TimedRewardBoosterBomb:
				return "timed_free_bst_bmb_rsh";
			case RewardItemType.TimedRewardDoubleCoin:
				return "timed_double_coin";
			case RewardItemType.TimedRewardDoubleResource:
				return "timed_double_resource";
			case RewardItemType.CollectableCommon:
				return "collectable_common";
			case RewardItemType.CollectableRare:
				return "collectable_rare";
			case RewardItemType.CollectableEpic:
				return "collectable_epic";
			case RewardItemType.CollectableLegendary:
				return "collectable_legendary";
			default:
				SBDebug.LogWarning("No income tracking constant found for reward type " + type);
				return String.Empty;
			}
		}
	}
}
