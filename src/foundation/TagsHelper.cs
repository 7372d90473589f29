using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Which kinds of level objects (by their tag, see Tags) take part in which interaction.
	/// The sets follow the callers: an object passing IsConnectableToGrid, CanBeLoadedInMiniCannon
	/// or IsDestroyedByTurbineFlame carries a GridNodeBehaviour (the grid node kinds are the
	/// IGridNodeData types: bubble, iron bubble, sticky bubble, objective collectible), and one
	/// passing IsDestroyableBySpikyBubble carries a BubbleBehaviour.
	/// </summary>
	public static class TagsHelper
	{
		private static readonly HashSet<string> GRID_NODES = Set(
			Tags.BUBBLE, Tags.IRON_BUBBLE, Tags.STICKY_BUBBLE, Tags.OBJECTIVE_COLLECTIBLE);

		/// <summary>
		/// Loose pieces that move with physics.
		/// </summary>
		private static readonly HashSet<string> AFFECTED_BY_WIND = Set(
			Tags.BUBBLE, Tags.IRON_BUBBLE, Tags.STICKY_BUBBLE, Tags.OBJECTIVE_COLLECTIBLE, Tags.BUBBLE_SHARD);

		private static readonly HashSet<string> LOADABLE_IN_MINI_CANNON = Set(
			Tags.BUBBLE, Tags.IRON_BUBBLE, Tags.STICKY_BUBBLE);

		private static readonly HashSet<string> ACTIVATING_MINI_CANNON = Set(
			Tags.FIREBALL, Tags.POWER_UP, Tags.BUBBLE_SHARD);

		/// <summary>
		/// Triggers and thin attachments: they can overlap a free grid slot.
		/// </summary>
		private static readonly HashSet<string> NOT_BLOCKING_GRID_NODE_SNAP = Set(
			Tags.SENSOR, Tags.BUBBLE_PRE_COLLISION_TRIGGER, Tags.WIND_ZONE, Tags.GEYSER_FORCE, Tags.LEVEL_BOTTOM,
			Tags.BUBBLE_SHARD, Tags.ROPE, Tags.SPRING, Tags.SHELL, Tags.ANTI_GRAVITY);

		/// <summary>
		/// Solid level geometry that stops an arrow.
		/// </summary>
		private static readonly HashSet<string> BLOCKING_ARROW_POWER_UP = Set(
			Tags.WALL, Tags.LEVEL_BOUNDARY, Tags.BOUNCER, Tags.SLIDING_BOUNCER, Tags.IRON_MAGNET, Tags.CAULDRON,
			Tags.PIGEON_HOUSE, Tags.TURBINE);

		private static readonly HashSet<string> BOUNCING_AIMING_LINE = Set(
			Tags.WALL, Tags.LEVEL_BOUNDARY, Tags.BOUNCER, Tags.SLIDING_BOUNCER, Tags.BREAKABLE_BOUNCER);

		private static readonly HashSet<string> BOUNCING_FIREBALL_AIMING_LINE = Set(
			Tags.WALL, Tags.LEVEL_BOUNDARY);

		/// <summary>
		/// Colliders the aim can touch without any reaction.
		/// </summary>
		private static readonly HashSet<string> IGNORED_BY_AIMING_LINE = Set(
			Tags.SENSOR, Tags.WIND_ZONE, Tags.GEYSER_FORCE, Tags.LEVEL_BOTTOM, Tags.BUBBLE_SHARD, Tags.ROPE,
			Tags.SPRING, Tags.ANTI_GRAVITY);

		/// <summary>
		/// The fireball burns through balloons and flammables as well.
		/// </summary>
		private static readonly HashSet<string> IGNORED_BY_FIREBALL_AIMING_LINE = Set(
			Tags.SENSOR, Tags.WIND_ZONE, Tags.GEYSER_FORCE, Tags.LEVEL_BOTTOM, Tags.BUBBLE_SHARD, Tags.ROPE,
			Tags.SPRING, Tags.ANTI_GRAVITY, Tags.BUBBLE_PRE_COLLISION_TRIGGER, Tags.LIFTING_BALLOON,
			Tags.OBJECTIVE_BALLOON, Tags.FLAMMABLE);

		private static readonly HashSet<string> DESTROYABLE_BY_SPIKY_BUBBLE = Set(Tags.BUBBLE);

		public static bool IsConnectableToGrid(GameObject gameObject)
		{
			return HasTagIn(gameObject, GRID_NODES);
		}

		public static bool IsConnectableToGrid(string tag)
		{
			return tag != null && GRID_NODES.Contains(tag);
		}

		public static bool IsAffectedByWind(GameObject gameObject)
		{
			return HasTagIn(gameObject, AFFECTED_BY_WIND);
		}

		public static bool CanBeLoadedInMiniCannon(GameObject gameObject)
		{
			return HasTagIn(gameObject, LOADABLE_IN_MINI_CANNON);
		}

		public static bool CanActivateMiniCannon(GameObject gameObject)
		{
			return HasTagIn(gameObject, ACTIVATING_MINI_CANNON);
		}

		public static bool DoesNotBlockGridNodeSnap(GameObject gameObject)
		{
			return HasTagIn(gameObject, NOT_BLOCKING_GRID_NODE_SNAP);
		}

		public static bool IsBlockingArrowPowerUp(GameObject gameObject)
		{
			return HasTagIn(gameObject, BLOCKING_ARROW_POWER_UP);
		}

		public static bool IsBouncingAimingLine(GameObject gameObject)
		{
			return HasTagIn(gameObject, BOUNCING_AIMING_LINE);
		}

		public static bool IsBouncingFireballAimingLine(GameObject gameObject)
		{
			return HasTagIn(gameObject, BOUNCING_FIREBALL_AIMING_LINE);
		}

		public static bool IsIgnoredByAimingLine(GameObject gameObject)
		{
			return HasTagIn(gameObject, IGNORED_BY_AIMING_LINE);
		}

		public static bool IsIgnoredByFireballAimingLine(GameObject gameObject)
		{
			return HasTagIn(gameObject, IGNORED_BY_FIREBALL_AIMING_LINE);
		}

		public static bool IsDestroyableBySpikyBubble(GameObject gameObject)
		{
			return HasTagIn(gameObject, DESTROYABLE_BY_SPIKY_BUBBLE);
		}

		public static bool IsDestroyedByTurbineFlame(GameObject gameObject)
		{
			return HasTagIn(gameObject, GRID_NODES);
		}

		private static bool HasTagIn(GameObject gameObject, HashSet<string> tags)
		{
			return gameObject != null && tags.Contains(gameObject.tag);
		}

		private static HashSet<string> Set(params string[] tags)
		{
			return new HashSet<string>(tags);
		}
	}
}
