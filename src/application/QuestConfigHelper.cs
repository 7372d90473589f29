/*
 * Extension methods that convert between gameplay enums (objectives, boosts, power-ups, resource
 * rarities) and the sub-quest enums that quests store. Each one is a single switch. A value with
 * no case is logged through SBDebug.LogError and replaced by a fallback, so callers get a usable
 * value and no exception. The boost and power-up conversions come in inverse pairs, where the
 * gameplay "None" value and the sub-quest "Any" value stand for each other.
 */
using fenlevio.foundation;
using fenlevio.gameplay;
using fenlevio.gameplay.config;

namespace fenlevio.application
{
	public static class QuestConfigHelper
	{
		/// <summary>
		/// Cases match name for name; the result is the sub-quest type that DoXAmountOfObjective
		/// quests are tracked with.
		/// </summary>
		public static ObjectiveSubQuestType GetObjectiveSubQuestType(this ObjectiveType objective)
		{
			switch (objective)
			{
				case ObjectiveType.GoldenHinges:
					return ObjectiveSubQuestType.GoldenHinges;
				case ObjectiveType.Balloon:
					return ObjectiveSubQuestType.Balloon;
				case ObjectiveType.Collectibles:
					return ObjectiveSubQuestType.Collectibles;
				case ObjectiveType.Fire:
					return ObjectiveSubQuestType.Fire;
				case ObjectiveType.PigeonHouse:
					return ObjectiveSubQuestType.PigeonHouse;
				// Unknown objectives are logged and then still counted as GoldenHinges instead of
				// failing.
				default:
					SBDebug.LogError("Undefined objective type as quest: " + objective, (string)null);
					return ObjectiveSubQuestType.GoldenHinges;
			}
		}

		public static BoostType GetBoostType(this BoostSubQuestType t)
		{
			switch (t)
			{
				case BoostSubQuestType.Fireball:
					return BoostType.Fireball;
				case BoostSubQuestType.BombRush:
					return BoostType.BombRush;
				case BoostSubQuestType.RemoveHinge:
					return BoostType.RemoveHinge;
				// Any has no concrete boost, so it becomes BoostType.None, which
				// GetBoostSubQuestType turns back into Any. Unlisted values take this path too,
				// with no log.
				case BoostSubQuestType.Any:
				default:
					return BoostType.None;
			}
		}

		public static BoostSubQuestType GetBoostSubQuestType(this BoostType t)
		{
			switch (t)
			{
				case BoostType.Fireball:
					return BoostSubQuestType.Fireball;
				case BoostType.BombRush:
					return BoostSubQuestType.BombRush;
				case BoostType.RemoveHinge:
					return BoostSubQuestType.RemoveHinge;
				// None maps to Any, so a round trip holds for each listed value, e.g.
				// BoostType.Fireball → BoostSubQuestType.Fireball → BoostType.Fireball.
				case BoostType.None:
					return BoostSubQuestType.Any;
				default:
					SBDebug.LogError("Undefined subquest for boostType: " + t, (string)null);
					return BoostSubQuestType.Any;
			}
		}

		public static ActivatePowerUpSubQuestType GetActivatePowerUpSubQuestType(this PowerUpType powerup)
		{
			switch (powerup)
			{
				case PowerUpType.Firecracker:
					return ActivatePowerUpSubQuestType.Firecracker;
				case PowerUpType.Bomb:
					return ActivatePowerUpSubQuestType.Bomb;
				case PowerUpType.JumpingBomb:
					return ActivatePowerUpSubQuestType.JumpingBomb;
				case PowerUpType.FireBomb:
					return ActivatePowerUpSubQuestType.FireBomb;
				case PowerUpType.SuppressSpawn:
					return ActivatePowerUpSubQuestType.SuppressSpawn;
				case PowerUpType.ColorSplash:
					return ActivatePowerUpSubQuestType.ColorSplash;
				case PowerUpType.Arrow:
					return ActivatePowerUpSubQuestType.Arrow;
				// None and Any stand for each other, mirroring GetPowerUpType below, e.g.
				// PowerUpType.None → Any → PowerUpType.None.
				case PowerUpType.None:
					return ActivatePowerUpSubQuestType.Any;
				default:
					SBDebug.LogError("Undefined subquest for powerup: " + powerup, (string)null);
					return ActivatePowerUpSubQuestType.Any;
			}
		}

		public static PowerUpType GetPowerUpType(this ActivatePowerUpSubQuestType powerup)
		{
			switch (powerup)
			{
				case ActivatePowerUpSubQuestType.Firecracker:
					return PowerUpType.Firecracker;
				case ActivatePowerUpSubQuestType.Bomb:
					return PowerUpType.Bomb;
				case ActivatePowerUpSubQuestType.JumpingBomb:
					return PowerUpType.JumpingBomb;
				case ActivatePowerUpSubQuestType.FireBomb:
					return PowerUpType.FireBomb;
				case ActivatePowerUpSubQuestType.SuppressSpawn:
					return PowerUpType.SuppressSpawn;
				case ActivatePowerUpSubQuestType.ColorSplash:
					return PowerUpType.ColorSplash;
				case ActivatePowerUpSubQuestType.Arrow:
					return PowerUpType.Arrow;
				case ActivatePowerUpSubQuestType.Any:
					return PowerUpType.None;
				default:
					SBDebug.LogError("Undefined powerup for subquest: " + powerup, (string)null);
					return PowerUpType.None;
			}
		}

		/// <summary>
		/// Only Common, Rare and Epic can come out of this method. The sub-quest's Any value is
		/// never produced here, and other resource types are logged and counted as Common.
		/// </summary>
		public static MatchDropBubbleColorSubQuestType GetSubQuestType(this Resource.Type resourceType)
		{
			switch (resourceType)
			{
				case Resource.Type.Common:
					return MatchDropBubbleColorSubQuestType.Common;
				case Resource.Type.Rare:
					return MatchDropBubbleColorSubQuestType.Rare;
				case Resource.Type.Epic:
					return MatchDropBubbleColorSubQuestType.Epic;
				default:
					SBDebug.LogError("Undefined resource type: " + resourceType, (string)null);
					return MatchDropBubbleColorSubQuestType.Common;
			}
		}
	}
}
