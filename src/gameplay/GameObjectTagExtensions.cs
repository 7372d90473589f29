using System.Collections.Generic;
using fenlevio.foundation;
using UnityEngine;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Tag checks written as calls on the object, for the power-ups, geysers and sensors.
	/// </summary>
	public static class GameObjectTagExtensions
	{
		/// <summary>
		/// What a flying power-up explodes on: grid pieces and the solid level elements around
		/// them. Walls and bouncers only bounce it.
		/// </summary>
		private static readonly HashSet<string> POWER_UP_EXPLOSION_TRIGGERS = new HashSet<string>
		{
			Tags.BUBBLE, Tags.IRON_BUBBLE, Tags.STICKY_BUBBLE, Tags.OBJECTIVE_COLLECTIBLE, Tags.PIGEON_HOUSE,
			Tags.BREAKABLE_BOUNCER, Tags.IRON_MAGNET, Tags.TURBINE
		};

		/// <summary>
		/// What a jumping bomb jumps off.
		/// </summary>
		private static readonly HashSet<string> JUMPING_BOMB_BOUNCERS = new HashSet<string>
		{
			Tags.WALL, Tags.LEVEL_BOUNDARY, Tags.BOUNCER, Tags.SLIDING_BOUNCER
		};

		public static bool IsConnectableToGrid(this GameObject gameObject)
		{
			return TagsHelper.IsConnectableToGrid(gameObject);
		}

		/// <summary>
		/// A geyser pushes what the wind pushes: grid pieces and shards.
		/// </summary>
		public static bool IsAffectedByGeyser(this GameObject gameObject)
		{
			return TagsHelper.IsAffectedByWind(gameObject);
		}

		public static bool IsPowerUpExplosionTrigger(this GameObject gameObject)
		{
			return POWER_UP_EXPLOSION_TRIGGERS.Contains(gameObject.tag);
		}

		public static bool IsJumpingBombBouncer(this GameObject gameObject)
		{
			return JUMPING_BOMB_BOUNCERS.Contains(gameObject.tag);
		}
	}
}
