/*
 * Holds string names of Spine animations, grouped in nested static classes by character and by
 * gameplay or speech context. Also holds a small set type bundling enter, idle and exit names.
 * Companion builds numbered idle and celebrate names from private base strings, using the same
 * pattern as the numbered Raccoon constants such as celebrate_in_game_01.
 */
namespace fenlevio.foundation {
	/// <summary>
	/// Cannot be changed after construction; the idle and exit names default to null when only an
	/// enter animation is given.
	/// </summary>
	public class SpineCharacterAnimationSet 
	{
		public string EnterAnimation{ get; private set; }
		public string IdleAnimation{ get; private set; }
		public string ExitAnimation{ get; private set; }

		public SpineCharacterAnimationSet(string enterAnimation, string idleAnimation = null, string exitAnimation = null) 
		{
			EnterAnimation = enterAnimation;
			IdleAnimation = idleAnimation;
			ExitAnimation = exitAnimation;
		}
	}

	/// <summary>
	/// Marker attribute with no members; it can only be placed on fields, as on
	/// Companion.PROTECT_IDLE.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class OptionalAnimationAttribute : System.Attribute { }

	public static class SpineCharacterAnimations {
		/// <summary>
		/// These are static mutable strings rather than constants; their values match the start of
		/// constant names such as _BASE_IDLE and REPLACEMENT_IDLE.
		/// </summary>
		public static string animationBasePreFix = "_BASE_";
		public static string animationReplacementPreFix = "REPLACEMENT_";

		public static class Companion {
			public const string IDLE_MAIN_LOOP = "idle_main_loop";
			public const string CELEBRATE_END_OF_GAME_IN = "celebrate_end_of_game_in";
			public const string CELEBRATE_END_OF_GAME_LOOP = "celebrate_end_of_game_loop";
			public const string SAD_END_OF_GAME = "sad_end_of_game";
			public const string PROTECT_IN = "protect_in";
			public const string PROTECT_OUT = "protect_out";
			[OptionalAnimation]
			public const string PROTECT_IDLE = "protect_idle";
			public const string POWER_UP = "power_up";

			/// <summary>
			/// Private bases, reachable only through the Create methods below.
			/// </summary>
			const string _BASE_CELEBRATE_IN_GAME = "celebrate_in_game";
			const string _BASE_IDLE = "idle";

			/// <summary>
			/// Returns "idle" for 0 and "idle_01" for 1.
			/// </summary>
			public static string CreateIdleAnimName(int i) {
				return CreateAnimName(i, _BASE_IDLE);
			}

			public static string CreateCelebrateAnimName(int i) {
				return CreateAnimName(i, _BASE_CELEBRATE_IN_GAME);
			}

			/// <summary>
			/// When i is positive, adds an underscore and the index padded to at least two digits;
			/// zero or negative i returns the base unchanged. For example, 3 gives
			/// celebrate_in_game_03, 12 gives celebrate_in_game_12 and 123 gives
			/// celebrate_in_game_123.
			/// </summary>
			static string CreateAnimName(int i, string baseName) {
				var baseString = baseName;
				if(i > 0) { baseString += "_" + i.ToString("D2"); }
				return baseString;
			}
		}

		public static class Speech {
			public const string TALK = "talk";
			public const string IDLE = "idle";

			public static class PoodleSpeech {
				/// <summary>
				/// Differs from Speech.IDLE by naming idle_main_loop instead of idle.
				/// </summary>
				public const string REPLACEMENT_IDLE = "idle_main_loop";
			}
		}
		
		public static class Unique {
			public static class OwlGameplay {
				public const string ANIM_SLEEP = "sleeping_loop";
				public const string WAKE_UP = "wake_up";
				public const string AWAKE_LOOP = "awake_loop";
				public const string FALL_ASLEEP = "fall_asleep";
				public const string FLYING = "flying";
			}

			public static class PigeonObjectiveGameplay {
				/// <summary>
				/// Values here are camelCase, unlike the snake_case names used elsewhere.
				/// </summary>
				public const string ANIM_PEEK_1					= "peek1";
				public const string ANIM_PEEK_2					= "peek2";
				public const string ANIM_THROW					= "throwScrew";
				public const string FLYSTART					= "flyStart";
				public const string FLYLOOP						= "flyLoop";
				public const string HIDE						= "hide";
			}

			public static class RaccoonGameplay
			{
				/// <summary>
				/// These are the same strings that CreateCelebrateAnimName(1..3) and
				/// CreateIdleAnimName(1..2) produce.
				/// </summary>
				public const string ANIM_CHEER_1 = "celebrate_in_game_01";
				public const string ANIM_CHEER_2 = "celebrate_in_game_02";
				public const string ANIM_CHEER_3 = "celebrate_in_game_03";
				public const string ANIM_IDLE_1 = "idle_01";
				public const string ANIM_IDLE_2 = "idle_02";

				public const string IDLE_MAIN_LOOP = "idle_main_loop";
				public const string PROTECT_IN = "protect_in";
				public const string PROTECT_OUT = "protect_out";

				public const string CELEBRATE_END_OF_GAME_IN_01 = "celebrate_end_of_game_in_01";
				public const string CELEBRATE_END_OF_GAME_LOOP_01 = "celebrate_end_of_game_loop_01";

				public const string CELEBRATE_END_OF_GAME_IN_02 = "celebrate_end_of_game_in_02";
				public const string CELEBRATE_END_OF_GAME_LOOP_02 = "celebrate_end_of_game_loop_02";
				public const string SAD_END_OF_GAME = "sad_end_of_game";

				public const string LOOK_UP_IN = "look_up_in";
				public const string LOOK_UP_IDLE_LOOP = "look_up_idle_loop";
				public const string LOOK_UP_OUT = "look_up_out";
			}

			/// <summary>
			/// Shares several names with RaccoonGameplay and adds mirror and hat animations.
			/// </summary>
			public static class RaccoonSpeech
			{
				public const string IDLE_MAIN_LOOP = "idle_main_loop";
				public const string WITH_MIRROR = "with_mirror";
				public const string CHOOSE_HAT = "choose_hat";
				public const string CELEBRATE_HATS = "celebrate_hats";
				public const string LOOK_UP_IN = "look_up_in";
				public const string LOOK_UP_IDLE_LOOP = "look_up_idle_loop";
				public const string LOOK_UP_OUT = "look_up_out";
				public const string CELEBRATE_END_OF_GAME_LOOP_01 = "celebrate_end_of_game_loop_01";
			}
			
			public static class RotatingHingeWormGameplay {
				public const string FAIL		= "fail";
				public const string IDLE		= "idle";
				public const string PARACHUTE	= "parachute";
				public const string PUSH		= "push";
				public const string SUCCEED		= "succeed";
			}


			public static class SimonSpeech {
				/// <summary>
				/// Unlike the other names, this value contains spaces.
				/// </summary>
				public const string FIRST_STORY_LINE = "first story line";
				public const string TALK_01 = "talk_01";
				public const string TALK_02 = "talk_02";
				public const string TALK_03 = "talk_03";
				public const string TALK_04 = "talk_04";
			}
		}

	}
}
