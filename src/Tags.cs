/*
 * Central table of GameObject tag names, so code compares tags through named fields instead of
 * repeated literals. Each value must match a tag defined in the project's Tag Manager, because
 * Unity reports an error when a comparison uses an undefined tag. The fields are static readonly
 * rather than const, so callers read them at run time instead of compiling the literal into their
 * own code.
 */
#region Unity
using UnityEngine;
#endregion

/**
 * Holds static references to all tag constants used by the game.
 */
public static class Tags
{
	/// <summary>
	/// The first seven values are Unity's built-in tags, which exist in every project without being
	/// added.
	/// </summary>
	public static readonly string UNTAGGED                    = "Untagged";
	public static readonly string RESPAWN                     = "Respawn";
	public static readonly string FINISH                      = "Finish";
	/// <summary>
	/// Unity strips objects tagged EditorOnly from player builds.
	/// </summary>
	public static readonly string EDITOR_ONLY                 = "EditorOnly";
	/// <summary>
	/// Camera.main finds its camera by this tag.
	/// </summary>
	public static readonly string MAIN_CAMERA                 = "MainCamera";
	public static readonly string PLAYER                      = "Player";
	public static readonly string GAME_CONTROLLER              = "GameController";
	public static readonly string BUBBLE                      = "Bubble";
	public static readonly string BUBBLE_PRE_COLLISION_TRIGGER = "BubblePreCollisionTrigger";
	public static readonly string SENSOR                      = "Sensor";
	public static readonly string OBJECTIVE_BALLOON           = "ObjectiveBalloon";
	public static readonly string BOUNCER                     = "Bouncer";
	public static readonly string SPIKE                       = "Spike";
	public static readonly string LEVEL_BOTTOM                = "LevelBottom";
	public static readonly string BUBBLE_SHARD                = "BubbleShard";
	public static readonly string OBJECTIVE_COLLECTIBLE       = "ObjectiveCollectible";
	public static readonly string LIFTING_BALLOON             = "LiftingBalloon";
	public static readonly string DELIMITER                   = "Delimiter";
	public static readonly string FLAMMABLE                   = "Flammable";
	public static readonly string INTERACTIVE_ELEMENT         = "InteractiveElement";
	public static readonly string WALL                        = "Wall";
	public static readonly string CAULDRON                    = "Cauldron";

	public static readonly string POWER_UP = "PowerUp";

	// Map nodes tags
	public static readonly string MAP_NODE                  = "MapNode";
	public static readonly string MAP_NODE_CONTAINER        = "MapNodeContainer";
	public static readonly string GAMEPLAY_STORY_ELEMENT    = "GameplayStoryElement";

	// Level gameplay tags
	public static readonly string IRON_BUBBLE   = "IronBubble";
	public static readonly string PIGEON_HOUSE  = "PigeonHouse";
	public static readonly string IRON_MAGNET   = "IronMagnet";
	public static readonly string TURBINE       = "Turbine";
	public static readonly string STICKY_BUBBLE = "StickyBubble";
	
	public static readonly string FIREBALL         = "Fireball";
	public static readonly string HELICOPTER_HINGE = "HelicopterHinge";
	public static readonly string SHELL            = "Shell";

	public static readonly string BREAKABLE_BOUNCER = "BreakableBouncer";
	public static readonly string ROPE              = "Rope";
	public static readonly string WIND_ZONE         = "WindZone";

	public static readonly string SPRING             = "Spring";
	/// <summary>
	/// Three separate tags cover the mini cannon; renaming any of them in the Tag Manager means
	/// updating the matching field here as well.
	/// </summary>
	public static readonly string MINI_CANNON_EMPTY  = "MiniCannonEmpty";
	public static readonly string MINI_CANNON_LOADED = "MiniCannonLoaded";
	public static readonly string MINI_CANNON        = "MiniCannon";

	public static readonly string COLOR_PORTAL = "ColorPortal";
	public static readonly string ANTI_GRAVITY = "AntiGravity";
	public static readonly string LEVEL_BOUNDARY = "LevelBoundary";

	public static readonly string SLIDING_BOUNCER = "SlidingBouncer";

	public static readonly string ARROW_POWERUP = "ArrowPowerup";
	public static readonly string FLYING_BUBBLE = "FlyingBubble";

	public static readonly string GEYSER = "Geyser";
	public static readonly string GEYSER_FORCE = "GeyserForce";

	public static readonly string SPIKY_BUBBLE = "SpikyBubble";

	public static readonly string MINE_CART = "MineCart";
	/// <summary>
	/// CompareTag matches whole, case-sensitive strings, so these two tags never match each other
	/// or the plain BOUNCER tag.
	/// </summary>
	public static readonly string SPIKED_BOUNCER_BOUNCER = "SpikedBouncerBouncer";
	public static readonly string SPIKED_BOUNCER_SPIKED = "SpikedBouncerSpiked";
}
