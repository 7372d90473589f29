/*
 * Gives each sound the game can ask for a fixed string id, grouped in nested static classes whose
 * names follow the id's path, so Sounds.Gameplay.Pixies.ACTIVATE reads "gameplay/pixies/activate".
 * Each value is const, so it is copied into the calling code when that code is compiled. A changed
 * string therefore takes effect only once callers are rebuilt, and it must still match an entry
 * the audio engine can find. Clip counts (int) and music volumes (float) sit in the same classes,
 * next to the ids they belong to.
 */
namespace fenlevio
{
	/// <summary>
	/// Sound ids for the audio engine. A sound plays when a SoundsCollection registered with the
	/// engine holds an entry with the same id; the collections (and so the original ids) are
	/// assets that are not in the repository, so the ids here are the group path and name in
	/// lower case. *_VARIATIONS is the number of clips under an id (one each in the placeholder
	/// collections); *_VOLUME are music volumes.
	/// </summary>
	public static class Sounds
	{
		/// <summary>
		/// The folder part of an id is the class name in lower case with no separator added between
		/// its words, so every id here starts with "adwheel/", not "ad_wheel/".
		/// </summary>
		public static class AdWheel
		{
			public const string BUTTON_CLAIM = "adwheel/button_claim";
			public const string BUTTON_WATCH = "adwheel/button_watch";
			public const string DIALOG_OPEN = "adwheel/dialog_open";
			public const string DOUBLE_REWARD = "adwheel/double_reward";
			public const string JACKPOT_FILL_SEGMENT = "adwheel/jackpot_fill_segment";
			public const string JACKPOT_FILL_SEGMENT_COMPLETE = "adwheel/jackpot_fill_segment_complete";
			/// <summary>
			/// AdWheel.JACKPOT_OPENING and UI.JACKPOT_OPENING share a constant name, but their ids
			/// differ in the group part ("adwheel/jackpot_opening" against "ui/jackpot_opening").
			/// They are two distinct sounds, so a lookup for one does not find the other.
			/// </summary>
			public const string JACKPOT_OPENING = "adwheel/jackpot_opening";
			/// <summary>
			/// The same holds for REWARD_HIGHLIGHT, which also appears under UI as
			/// "ui/reward_highlight".
			/// </summary>
			public const string REWARD_HIGHLIGHT = "adwheel/reward_highlight";
			public const string TICK = "adwheel/tick";
			public const string TRADER_COME_BACK_LATER = "adwheel/trader_come_back_later";
			public const string TRADER_WATCH_VIDEO = "adwheel/trader_watch_video";
			public const string WHEEL_SPIN = "adwheel/wheel_spin";
		}
		/// <summary>
		/// Names can overlap across groups without clashing: City.PIGEON_SELECTED is
		/// "city/pigeon_selected", separate from the "gameplay/pigeon_..." ids.
		/// </summary>
		public static class City
		{
			public const string BEAVER_WALK = "city/beaver_walk";
			public const string BUILDING_BUILT = "city/building_built";
			public const string FACTORY_SELECTED = "city/factory_selected";
			public const string MONUMENT_SELECTED = "city/monument_selected";
			public const string PIGEON_EXPLOSION = "city/pigeon_explosion";
			public const string PIGEON_MOTHERSHIP_CLAWS_OUT = "city/pigeon_mothership_claws_out";
			public const string PIGEON_MOTHERSHIP_FLYING = "city/pigeon_mothership_flying";
			public const string PIGEON_MOTHERSHIP_LIFTING = "city/pigeon_mothership_lifting";
			public const string PIGEON_SELECTED = "city/pigeon_selected";
			public const string RESTAURANT_SELECTED = "city/restaurant_selected";
			public const string TRADER_SELECTED = "city/trader_selected";
			public const string TRADER_SUCCESFULL_TRADE = "city/trader_succesfull_trade";
		}
		/// <summary>
		/// Gameplay is the only group in Sounds with nested subgroups, and each of them adds a
		/// third segment to the path.
		/// </summary>
		public static class Gameplay
		{
			public const string BALLOON_ACCELERATES_CAST = "gameplay/balloon_accelerates_cast";
			public const string BALLOON_FLAMETHROWER = "gameplay/balloon_flamethrower";
			/// <summary>
			/// A *_VARIATIONS constant comes right after the id it counts and takes that id's name:
			/// BALLOON_FLAMETHROWER_VARIATIONS belongs to BALLOON_FLAMETHROWER. Every such count in
			/// Sounds is 1.
			/// </summary>
			public const int BALLOON_FLAMETHROWER_VARIATIONS = 1;
			public const string BOMB_RUSH_BOOST_ACTIVATION = "gameplay/bomb_rush_boost_activation";
			public const string BOMB_RUSH_BOOST_BUTTON_PRESS = "gameplay/bomb_rush_boost_button_press";
			public const string BOMB_RUSH_BOOST_SPAWNING_SEQUENCE = "gameplay/bomb_rush_boost_spawning_sequence";
			public const string BREAKABLE_BOUNCER_BOUNCE = "gameplay/breakable_bouncer_bounce";
			public const string BREAKABLE_BOUNCER_HIT = "gameplay/breakable_bouncer_hit";
			public const string BREAKABLE_BOUNCER_MELT = "gameplay/breakable_bouncer_melt";
			public const string BUBBLE_BOUNCE_WALL = "gameplay/bubble_bounce_wall";
			public const string BUBBLE_EXPLOSION = "gameplay/bubble_explosion";
			/// <summary>
			/// BUBBLE_EXPLOSION_TONE is an id of its own, separate from BUBBLE_EXPLOSION. Only the
			/// tone has a variation count.
			/// </summary>
			public const string BUBBLE_EXPLOSION_TONE = "gameplay/bubble_explosion_tone";
			public const int BUBBLE_EXPLOSION_TONE_VARIATIONS = 1;
			public const string BUBBLE_EXPLOSION_USELESS = "gameplay/bubble_explosion_useless";
			public const string BUBBLE_LIT_TORCH = "gameplay/bubble_lit_torch";
			public const string BUBBLE_SNAP = "gameplay/bubble_snap";
			public const string CANNON_SHOT = "gameplay/cannon_shot";
			public const int CANNON_SHOT_VARIATIONS = 1;
			public const string CANNON_SLIDE_IN = "gameplay/cannon_slide_in";
			public const string CANNON_SWAP = "gameplay/cannon_swap";
			public const int CANNON_SWAP_VARIATIONS = 1;
			public const string COLOR_SPLASH_ACTIVATION = "gameplay/color_splash_activation";
			public const string COLOR_SPLASH_RECOLORING = "gameplay/color_splash_recoloring";
			public const string COLOR_SPLASH_RECOLORING_SMOKE = "gameplay/color_splash_recoloring_smoke";
			public const string CUPCAKE_COLLECTED = "gameplay/cupcake_collected";
			public const string DYNAMITE_EXPLOSION = "gameplay/dynamite_explosion";
			public const string FIRECRACKER_EXPLOSION = "gameplay/firecracker_explosion";
			public const string FIRECRACKER_START = "gameplay/firecracker_start";
			public const string FIREWORKS = "gameplay/fireworks";
			public const string FLOATY_BUBBLE_POP = "gameplay/floaty_bubble_pop";
			public const int FLOATY_BUBBLE_POP_VARIATIONS = 1;
			/// <summary>
			/// The "gp_" at the start of these names is kept in the id as well
			/// ("gameplay/gp_helicopter_hinges"), so the id still follows the name letter for
			/// letter.
			/// </summary>
			public const string GP_HELICOPTER_HINGES = "gameplay/gp_helicopter_hinges";
			public const string GP_MOLOTOV_FIRE_PARTICLE = "gameplay/gp_molotov_fire_particle";
			public const int GP_MOLOTOV_FIRE_PARTICLE_VARIATIONS = 1;
			public const string GP_MOLOTOV_POWERUP_EXPLOSION = "gameplay/gp_molotov_powerup_explosion";
			public const string GP_TURBINE_BUBBLES = "gameplay/gp_turbine_bubbles";
			public const string IRON_ATTRACTOR_CLOSE = "gameplay/iron_attractor_close";
			public const string IRON_ATTRACTOR_OPEN = "gameplay/iron_attractor_open";
			public const string IRON_ATTRACTOR_OPEN_TAIL = "gameplay/iron_attractor_open_tail";
			public const string JUMPING_BOMB_EXPLOSION = "gameplay/jumping_bomb_explosion";
			public const string JUMPING_BOMB_START = "gameplay/jumping_bomb_start";
			public const string KEY_COLLECTED = "gameplay/key_collected";
			public const string LIFTING_BALLOON_POPPED = "gameplay/lifting_balloon_popped";
			public const string METAL_BUBBLE_HIT = "gameplay/metal_bubble_hit";
			public const string OBJECTIVE_COMPLETE = "gameplay/objective_complete";
			public const string PIGEON_DISAPPOINTED = "gameplay/pigeon_disappointed";
			public const int PIGEON_DISAPPOINTED_VARIATIONS = 1;
			public const string PIGEON_ENTER_HOUSE = "gameplay/pigeon_enter_house";
			public const string PIGEON_HOUSE_DESTROY_SUPPORT = "gameplay/pigeon_house_destroy_support";
			public const int PIGEON_HOUSE_DESTROY_SUPPORT_VARIATIONS = 1;
			public const string PIGEON_HOUSE_EXPLOSION = "gameplay/pigeon_house_explosion";
			public const string PIGEON_HOUSE_HINGE_ATTACH = "gameplay/pigeon_house_hinge_attach";
			public const string PIGEON_HOUSE_HINGE_FLIGHT = "gameplay/pigeon_house_hinge_flight";
			public const string PIGEON_HOUSE_HINGE_THROW = "gameplay/pigeon_house_hinge_throw";
			public const string PIGEON_LEAVE_HOUSE = "gameplay/pigeon_leave_house";
			public const string POWERUP_SPAWNING = "gameplay/powerup_spawning";
			public const string REACTIVE_BOUNCER_ACTIVATION = "gameplay/reactive_bouncer_activation";
			public const string REACTIVE_BOUNCER_REMOVAL = "gameplay/reactive_bouncer_removal";
			public const string REMOVE_HINGE_BOOST_ACTIVATION = "gameplay/remove_hinge_boost_activation";
			public const string REMOVE_HINGE_BOOST_UNHINGE = "gameplay/remove_hinge_boost_unhinge";
			public const string SHELLED_BUBBLE_OPEN = "gameplay/shelled_bubble_open";
			public const string SLOWMOTION_START = "gameplay/slowmotion_start";
			public const string STICKY_BUBBLE_EXPLOSION = "gameplay/sticky_bubble_explosion";
			public const string SWITCHING_HINGE_ON = "gameplay/switching_hinge_on";
			public const string TORCH_LIT_BUBBLE = "gameplay/torch_lit_bubble";
			public const string UI_EXTRA_SHOTS_IMPACT = "gameplay/ui_extra_shots_impact";
			public const string UI_EXTRA_SHOTS_OPEN_PACKAGE = "gameplay/ui_extra_shots_open_package";
			public const string WIND_ZONE = "gameplay/wind_zone";
			/// <summary>
			/// A nested class adds its name in lower case as one more segment: ArrowPowerup.LAUNCH
			/// is "gameplay/arrowpowerup/launch", not "gameplay/arrow_powerup/launch".
			/// </summary>
			public static class ArrowPowerup
			{
				public const string LAUNCH = "gameplay/arrowpowerup/launch";
				public const string SWITCH = "gameplay/arrowpowerup/switch";
			}
			public static class Geysers
			{
				public const string ACTIVATION = "gameplay/geysers/activation";
			}
			public static class GolemBubble
			{
				public const string SWITCH = "gameplay/golembubble/switch";
			}
			/// <summary>
			/// A long class name becomes one segment in lower case: "improvedlevelbottomui".
			/// </summary>
			public static class ImprovedLevelBottomUI
			{
				public const string COLLECT_COLLECTIBLE = "gameplay/improvedlevelbottomui/collect_collectible";
			}
			public static class Pixies
			{
				public const string ACTIVATE = "gameplay/pixies/activate";
				public const string FLY_THROUGH = "gameplay/pixies/fly_through";
			}
			public static class RotatingHinge
			{
				public const string EFFORT = "gameplay/rotatinghinge/effort";
				public const string EXTRA = "gameplay/rotatinghinge/extra";
				public const string FAIL = "gameplay/rotatinghinge/fail";
				public const string PARACHUTE_OPENING = "gameplay/rotatinghinge/parachute_opening";
				public const string SUCCESS = "gameplay/rotatinghinge/success";
				/// <summary>
				/// A count inside a nested class belongs to the id in that same class.
				/// SUCCESS_VARIATIONS counts "gameplay/rotatinghinge/success", not an id in
				/// Gameplay.
				/// </summary>
				public const int SUCCESS_VARIATIONS = 1;
			}
		}
		public static class Intro
		{
			public const string VIDEO = "intro/video";
		}
		/// <summary>
		/// Music holds both ids and volumes. The volumes are plain floats with no id of their own,
		/// and MAP_MUSIC_VOLUME has no map id in this group.
		/// </summary>
		public static class Music
		{
			public const string GAMEPLAY_BACKGROUND_MUSIC = "music/gameplay_background_music";
			/// <summary>
			/// At 0.3f against the 1f of GAMEPLAY_MUSIC_VOLUME, moving from the full gameplay level
			/// to this one leaves the music at 30 percent of that level. MAP_MUSIC_VOLUME, also 1f,
			/// equals the full gameplay level.
			/// </summary>
			public const float GAMEPLAY_MUSIC_FADE_OUT_VOLUME = 0.3f;
			public const float GAMEPLAY_MUSIC_VOLUME = 1f;
			public const string MAIN_THEME = "music/main_theme";
			public const float MAP_MUSIC_VOLUME = 1f;
		}
		/// <summary>
		/// PiggyBank and PiggyBankReveal are separate groups, so their ids start with "piggybank/"
		/// and "piggybankreveal/" and never share a path, even where the names look alike.
		/// </summary>
		public static class PiggyBank
		{
			public const string FALLING_COINS = "piggybank/falling_coins";
			public const string MAX_THRESHOLD = "piggybank/max_threshold";
			public const string MIN_THRESHOLD = "piggybank/min_threshold";
		}
		public static class PiggyBankReveal
		{
			public const string AURA = "piggybankreveal/aura";
			public const string EXPLOSION = "piggybankreveal/explosion";
			public const string TAP = "piggybankreveal/tap";
		}
		public static class TimedEvents
		{
			/// <summary>
			/// CELEBRATION_MUSIC is filed here under "timedevents/" rather than in Music, so it is
			/// requested by that path and is not one of the "music/" ids.
			/// </summary>
			public const string BACKGROUND_FIREWORKS = "timedevents/background_fireworks";
			public const string CELEBRATION_FIREWORKS = "timedevents/celebration_fireworks";
			public const string CELEBRATION_MUSIC = "timedevents/celebration_music";
		}
		public static class UI
		{
			public const string BEAVER_SALUTATION = "ui/beaver_salutation";
			public const string BIG_BUTTON_CLICK = "ui/big_button_click";
			public const string JACKPOT_OPENING = "ui/jackpot_opening";
			public const string LIVES_REFILLED = "ui/lives_refilled";
			public const string MENU_OPEN = "ui/menu_open";
			public const string OUT_OF_LIVES = "ui/out_of_lives";
			public const string PURCHASE_COINS = "ui/purchase_coins";
			public const string PURCHASE_SUCCESFULL = "ui/purchase_succesfull";
			public const string RACCOON_SALUTATION = "ui/raccoon_salutation";
			/// <summary>
			/// Under UI, RACCOON_SALUTATION has a clip count while BEAVER_SALUTATION has none.
			/// </summary>
			public const int RACCOON_SALUTATION_VARIATIONS = 1;
			public const string RESOURCE_COLLECTED = "ui/resource_collected";
			public const string REWARD_HIGHLIGHT = "ui/reward_highlight";
			public const string SMALL_BUTTON_CLICK = "ui/small_button_click";
			public const string STAMP = "ui/stamp";
		}
		/// <summary>
		/// Most ids in Voice come with a count; RACCOON_CELEBRATION_LEVEL_WON is the only one here
		/// without its own *_VARIATIONS.
		/// </summary>
		public static class Voice
		{
			public const string BEAVER_TALKING = "voice/beaver_talking";
			public const int BEAVER_TALKING_VARIATIONS = 1;
			public const string PIGEON_TALKING = "voice/pigeon_talking";
			public const int PIGEON_TALKING_VARIATIONS = 1;
			public const string POODLE_TALKING = "voice/poodle_talking";
			public const int POODLE_TALKING_VARIATIONS = 1;
			public const string RACCOON_CELEBRATION_LEVEL_WON = "voice/raccoon_celebration_level_won";
			public const string RACCOON_CELEBRATION_MEDIUM = "voice/raccoon_celebration_medium";
			public const int RACCOON_CELEBRATION_MEDIUM_VARIATIONS = 1;
			public const string RACCOON_CELEBRATION_STRONG = "voice/raccoon_celebration_strong";
			public const int RACCOON_CELEBRATION_STRONG_VARIATIONS = 1;
			public const string RACCOON_DUCKING = "voice/raccoon_ducking";
			public const int RACCOON_DUCKING_VARIATIONS = 1;
			public const string RACCOON_SAD = "voice/raccoon_sad";
			public const int RACCOON_SAD_VARIATIONS = 1;
			public const string RACCOON_TALKING = "voice/raccoon_talking";
			public const int RACCOON_TALKING_VARIATIONS = 1;
			public const string SEA_LION_TALKING = "voice/sea_lion_talking";
			public const int SEA_LION_TALKING_VARIATIONS = 1;
			public const string TRADER_TALKING = "voice/trader_talking";
			public const int TRADER_TALKING_VARIATIONS = 1;
		}
	}
}
