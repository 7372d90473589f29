/*
 * Holds the string keys and values that analytics tracking events use, grouped into nested static
 * classes by game feature, so callers build event parameters from named constants instead of
 * typing literals. Most members are compile-time const strings with no state and no required call
 * order. Four static methods map game enums to tracking strings. For any value they do not handle,
 * they call SBDebug.LogError and return a sentinel that starts with three underscores. Many
 * constants in different groups hold identical text, such as "nb1", "uuid" or "loc". Each is a
 * separate declaration, so editing one leaves the others unchanged.
 */
using System;
using fenlevio;
using fenlevio.application;
using Alsanor.Lambda;


namespace fenlevio
{
	/// <summary>
	/// A static class with no members of its own; everything is reached through nested types, as in
	/// TrackingConstants.HardCurrency.Types.SHOP. Because the members are const, C# copies their
	/// values into calling code at compile time, so a changed value reaches other assemblies only
	/// after they are rebuilt.
	/// </summary>
	public static class TrackingConstants
	{
		//keys
		public static class HardCurrency
		{
			/// <summary>
			/// The same "uuid" text is also DailyChallenge.UUID and
			/// PaymentFunnel.PAYMENT_FUNNEL_UUID.
			/// </summary>
			public const String UUID = "uuid"; //unique string identifier per hard currency purchase funnel used for conversion rate and micro analysis

			public const String HARD_CURRENCY = "hac"; //actual amount of hard currency spent (like diamonds or money)

			public const String IN_GAMEPLAY = "ingame"; //was it spent while playing a level

			public const String HACT_TYPE = "hct"; // type of item i.e. Hard Currency Item Type

			/// <summary>
			/// The nested Flow class holds the constants whose names carry this key's HACT_FLOW
			/// prefix. The text "flow" is also PaymentFunnel.PAYMENT_FUNNEL_FLOW.
			/// </summary>
			public const String HACT_FLOW = "flow"; // source affecting delta of item

			/// <summary>
			/// The text "hci" is also PaymentFunnel.PAYMENT_FUNNEL_HARD_CURRENCY_ITEM.
			/// </summary>
			public const String HACT_ITEM_NAME = "hci"; // the name of the item i.e Hard Currency Item Name

			public const String HACT_AMOUNT_BOUGHT = "amb"; // the amount of item bought

			public const String HACT_COINS_SPENT = "ams"; // the amount of coins spent

			/// <summary>
			/// The text "loc" is repeated in CityTransactions.LOCATION,
			/// MonumentChurn.LOCATION_NODE_PATH and PaymentFunnel.PAYMENT_FUNNEL_LOCATION.
			/// </summary>
			public const String HACT_LOCATION = "loc"; // location where item was used/spend i.e Hard Currency Location

			/// <summary>
			/// "step" matches PaymentFunnel.PAYMENT_FUNNEL_STEP; it differs from
			/// Funnel.STEP_NUMBER, which is "step_number".
			/// </summary>
			public const String FUNNEL_STEP = "step";

			/// <summary>
			/// "step_index" is also used by PaymentFunnel.PAYMENT_FUNNEL_STEP_INDEX and
			/// NativeCrosslinks.NATIVE_CROSSLINK_STEP_INDEX.
			/// </summary>
			public const String FUNNEL_STEP_INDEX = "step_index";

			//subkeys
			public static class Types
			{
				/// <summary>
				/// Fixed item-type strings. The two methods below produce the remaining quest and
				/// boost strings from enums instead of constants.
				/// </summary>
				public const String SHOP = "shop";

				public const String REFILL_LIVES = "refill_lives";
				public const String UPGRADE_FACTORY = "upgrade_factory";
				public const String BUILD_FACTORY = "build_factory";
				public const String EXTRA_SHOTS = "extra_shots";
				public const String EXTRA_SHOTS_PACKAGE = "extra_shots_package";
				public const String TRADER_REQUEST = "trader_request";
				public const String PAY_FOR_MONUMENT = "pay_for_monument";
				public const String CUSTOMIZATION_ITEM = "customization_item";
				/// <summary>
				/// The value "coin_wheel_spin" does not follow this constant's name. It is the same
				/// text as IncomeTable.Currency.COIN_WHEEL_SPIN.
				/// </summary>
				public const String PAY_FOR_COIN_WHEEL_SPIN = "coin_wheel_spin";
				/// <summary>
				/// The value is "quest_skip", in the opposite word order from
				/// Quest.Action.SKIP_QUEST ("skip_quest"). A search for one will not find the
				/// other.
				/// </summary>
				public const String SKIP_QUEST_TIMER = "quest_skip";

				/// <summary>
				/// Handles exactly three cases. Easy, Medium and Hard return strings identical to
				/// IncomeTable.Source.QUEST_EASY, QUEST_MEDIUM and QUEST_HARD; for example,
				/// QuestDifficulty.Medium gives "quest_medium". Every path returns a non-null
				/// string, including the error path.
				/// </summary>
				public static string ForQuestDifficulty(QuestDifficulty difficulty)
				{
					switch (difficulty)
					{
						case QuestDifficulty.Easy:
							return "quest_easy";

						case QuestDifficulty.Medium:
							return "quest_medium";

						case QuestDifficulty.Hard:
							return "quest_hard";

						// Reached by any value not listed above, including an integer cast to
						// QuestDifficulty that names no member. The enum's ToString text goes to
						// the error log, and the caller receives a sentinel string instead of an
						// exception.
						default:
							SBDebug.LogError("Invalid Quest Difficulty ", difficulty.ToString());
							return "___invalid_quest_difficulty";
					}
				}

				/// <summary>
				/// Only RemoveHinge, Fireball and BombRush are mapped. Their strings equal
				/// IncomeTable.Currency HINGE_REMOVAL_BOOST, FIREBALL_BOOST and BOMB_RUSH_BOOST.
				/// They are also the stems of the GameStatistics boost keys; for example, Fireball
				/// gives "bst_fireball", and GameStatistics.BOOST_FIREBALL_USED is
				/// "bst_fireball_used". Those keys are written out as literals, so changing a value
				/// here does not change them.
				/// </summary>
				public static string ForBoost(gameplay.BoostType boostType)
				{
					switch (boostType)
					{
						case gameplay.BoostType.RemoveHinge:
							return "bst_rm_hinge";

						case gameplay.BoostType.Fireball:
							return "bst_fireball";

						case gameplay.BoostType.BombRush:
							return "bst_bmb_rsh";

						// Any other BoostType value is logged with its ToString text and mapped to
						// a sentinel, so the method never throws or returns null.
						default:
							SBDebug.LogError("Invalid boost type", boostType.ToString());
							return "___invalid_boost";
					}
				}
			}

			/// <summary>
			/// Each value here is plain snake_case text. A changed value is not checked against
			/// anything else in this class.
			/// </summary>
			public static class Flow
			{
				public const String HACT_FLOW_GAME = "game";

				public const String HACT_FLOW_GAME_LOST = "game_lost";

				public const String HACT_FLOW_GAME_PAUSED = "game_paused";

				public const String HACT_FLOW_RESOURCE_BAR = "resource_bar";

				public const String HACT_FLOW_CITY_MAP = "city_map";

				public const String HACT_FLOW_CITY_SHOP_BUTTON = "city_shop_button";

				/// <summary>
				/// The value is "start_level", without the "city" word that the constant's name
				/// carries.
				/// </summary>
				public const String HACT_FLOW_CITY_START_LEVEL = "start_level";

				public const String HACT_FLOW_DAILY_DEAL_POPUP = "daily_deal_popup";

				/// <summary>
				/// The value is "quests_popup", which is longer than the constant's name suggests.
				/// </summary>
				public const String HACT_FLOW_QUESTS = "quests_popup";
			}
		}

		/// <summary>
		/// Item-type strings derived from enums, kept apart from the HardCurrency item types.
		/// </summary>
		public static class ItemTypes
		{
			/// <summary>
			/// Maps ten GiftLinkReward.Type members to PascalCase strings, unlike the snake_case
			/// used elsewhere in this class. Plural enum names do not always give plural strings:
			/// SpinTickets returns "SpinTicket" and CommonResources returns "CommonResource", while
			/// BombRush returns "BombRushBoosts".
			/// </summary>
			public static string ForGiftlinks(GiftLinkReward.Type type)
			{
				switch (type)
				{
					case GiftLinkReward.Type.BombRush:
						return "BombRushBoosts";
						
					case GiftLinkReward.Type.RemoveHinge:
						return "RemoveHingeBoosts";
						
					case GiftLinkReward.Type.Fireballs:
						return "FireballBoosts";
						
					case GiftLinkReward.Type.CommonResources:
						return "CommonResource";
						
					case GiftLinkReward.Type.RareResources:
						return "RareResource";
						
					case GiftLinkReward.Type.EpicResources:
						return "EpicResource";
						
					case GiftLinkReward.Type.Coins:
						return "Coins";
						
					case GiftLinkReward.Type.Lives:
						return "Lives";
						
					case GiftLinkReward.Type.UnlimitedLives:
						return "UnlimitedLives";
						
					case GiftLinkReward.Type.SpinTickets:
						return "SpinTicket";
						
					// Any unlisted reward type is logged with its ToString text and becomes a
					// sentinel string, so callers always get a value.
					default:
						SBDebug.LogError("Invalid reward type", type.ToString());
						return "___invalid_reward";
				}
			}
		}

		/// <summary>
		/// Keys for Facebook-related tracking, along with nested app-request and action values.
		/// </summary>
		public static class Facebook
		{
			public const String FRIEND_AMOUNT = "pfbf";

			public const String FRIEND_AMOUNT_LEVEL = "pfbf_lvl";

			public const String LEVEL_RANK = "fbf_r";

			/// <summary>
			/// "action" is also GameplayResultAdWheel.ACTION.
			/// </summary>
			public const String ACTION = "action";

			/// <summary>
			/// "param" is also GenericEvents.Parameters.PARAM and Performance.PARAMETER.
			/// </summary>
			public const String PARAM = "param";

			public static class AppRequests
			{
				public const String NUM_SENT = "num_sent";

				public const String RECEIVERS = "receivers";

				public const String REQUEST_ID = "request_id";

				/// <summary>
				/// "type" is also LoadingScreenInfo.TYPE and
				/// NativeCrosslinks.NATIVE_CROSSLINK_TYPE.
				/// </summary>
				public const String TYPE = "type";

				public const String SENDER = "sender";

				/// <summary>
				/// Inside AppRequests and this class, an unqualified Type means this nested class,
				/// not System.Type. Code placed here that needs reflection must write System.Type.
				/// ScreenOrientation.Type and LoadingScreenInfo.Type behave the same way in their
				/// scopes.
				/// </summary>
				public static class Type
				{
					public const String INVITE = "invite";

					public const String ASK_FOR_LIFE = "ask_for_life";

					public const String SEND_LIFE = "send_life";

					/// <summary>
					/// Uses two if checks instead of a switch. AskForLife returns ASK_FOR_LIFE and
					/// SendLife returns SEND_LIFE. INVITE is never produced by this method.
					/// </summary>
					public static string ForLifeRequestType(LifeRequestType lifeRequestType)
					{
						if (lifeRequestType == application.LifeRequestType.AskForLife)
						{
							return ASK_FOR_LIFE;
						}

						if (lifeRequestType == application.LifeRequestType.SendLife)
						{
							return SEND_LIFE;
						}

						// Reached for every value other than the two checked above. The value is
						// logged and then falls through to the sentinel return.
						SBDebug.LogError("Unsupported life request type for tracking", lifeRequestType.ToString());

						return "___invalid_request_type";
					}
				}
			}


			/// <summary>
			/// Member names here are PascalCase, unlike the upper-case constants in the sibling
			/// classes, so references must match that spelling.
			/// </summary>
			public static class Actions
			{
				public const String Login = "login";

				public const String Logout = "logout";

				public const String LoginFailed = "login_failed";

				public const String PopupLoginSuccess = "pop_up_login_success";

				public const String PopupDisplayed = "pop_up_displayed";

				public const String PopupClosed = "pop_up_closed";
			}
		}

		/// <summary>
		/// Mission keys use short prefixed names such as "m_id" and "m_type". TARGET_NODE and
		/// HIGHLIGHT_NODE use their own "targ_" and "high_" prefixes.
		/// </summary>
		public static class Missions
		{
			public const String ID = "m_id";

			public const String MISSION_TYPE = "m_type";

			public const String TARGET_NODE = "targ_id";

			public const String HIGHLIGHT_NODE = "high_id";

			public const String POSITION_IN_LIST = "pos";

			public const String PROGRESS = "m_pro";

			public const String ACTION = "m_act";

			public const String HIGHLIGHT_TYPE = "high_t";

			public class ActionType
			{
				public const String OPEN = "open";

				public const String TAP_MISSION = "tap_mission";

				public const String TAP_HIGHLIGHT = "tap_highlight";

				public const String TAP_BADGE = "tap_badge";

				public const String CLAIM_BADGE = "claim_badge";

				/// <summary>
				/// The value is "eoc_screen" even though the name says dialog.
				/// </summary>
				public const String SHOW_EOC_DIALOG = "eoc_screen";

				public const String EOC_DIALOG_MISSION_BUTTON_TAPPED = "eoc_tap_button";
			}

			public class HighlightType
			{
				public const String LEVEL = "level";

				public const String BUILDING = "building";

				/// <summary>
				/// The value "none" is the same text as Customization.NO_HAT_ID and
				/// Round.NO_HAT_ID.
				/// </summary>
				public const String NONE = "none";
			}

			/// <summary>
			/// These four values match RewardItems DELTA_BOOST_HINGE, DELTA_BOOST_FIREBALL,
			/// DELTA_BOOST_BOMB and DELTA_UNLIMITED_LIVES, as well as the TimedEvent CHANGE_* keys
			/// with the same text.
			/// </summary>
			public class Reward
			{
				public const String DELTA_BOOST_HINGE = "nb1";

				public const String DELTA_BOOST_FIREBALL = "nb2";

				public const String DELTA_BOOST_BOMB = "nb3";

				public const String DELTA_UNLIMITED_LIVES = "n_ulive";
			}
		}

		public static class ScreenOrientation
		{
			public const String SCREENORIENTATION = "scr_or";

			/// <summary>
			/// Holds the values for the SCREENORIENTATION key.
			/// </summary>
			public class Type
			{
				public const String PORTRAIT = "portrait";

				/// <summary>
				/// The constant's name is spelled LANSCAPE, but its value is "landscape".
				/// </summary>
				public const String LANSCAPE = "landscape";
			}
		}

		public static class Customization
		{
			public const String ACTION = "c_act";

			/// <summary>
			/// "hat_id" is also Round.HAT_EQUIPPED_ID.
			/// </summary>
			public const String HAT_ID = "hat_id";

			public const String STATUS = "status";

			/// <summary>
			/// A value rather than a key. It holds the same text as Round.NO_HAT_ID and
			/// Missions.HighlightType.NONE.
			/// </summary>
			public const String NO_HAT_ID = "none";

			public class Action
			{
				public const String UNLOCK_ITEM = "unlock_item";

				public const String TAP_ICON = "tap_icon";

				public const String TAP_HAT = "tap_hat";

				public const String EQUIP_HAT = "equip_hat";

				public const String TAP_SHARE = "tap_share_icon";

				public const String SHARE = "share";
			}

			public class Status
			{
				public const String LOCKED = "locked";

				public const String UNLOCKED = "unlocked";

				public const String PURCHASABLE = "purchasable";
			}
		}

		/// <summary>
		/// Three id and remaining-time key pairs, for gameplay, offer and small events. Each pair
		/// shares a prefix ("te_", "te_off_", "te_s_"), and the time key adds "time_l".
		/// </summary>
		public static class TimedEvent
		{
			public const String ACTIVE_GAMEPLAY_EVENT_ID = "te_id";

			public const String ACTIVE_GAMEPLAY_EVENT_REMAINING_TIME = "te_time_l";

			public const String ACTIVE_OFFER_EVENT_ID = "te_off_id";

			public const String ACTIVE_OFFER_EVENT_REMAINING_TIME = "te_off_time_l";

			public const String ACTIVE_SMALL_EVENT_ID = "te_s_id";

			public const String ACTIVE_SMALL_EVENT_REMAINING_TIME = "te_s_time_l";

			public const String ACTION = "te_act";

			public const String PROGRESS = "te_pro";

			public const String REWARD_INDEX = "r_idx";

			public const String CHANGE_UNLIMITED_LIVE_MIN = "n_ulive";

			/// <summary>
			/// CHANGE_HINGE_REMOVAL_COUNT through CHANGE_COIN_COUNT repeat the RewardItems delta
			/// texts "nb1", "nb2", "nb3" and "nc" in the same boost order.
			/// </summary>
			public const String CHANGE_HINGE_REMOVAL_COUNT = "nb1";

			public const String CHANGE_FIREBALL_COUNT = "nb2";

			public const String CHANGE_BOMB_RUSH_COUNT = "nb3";

			public const String CHANGE_COIN_COUNT = "nc";

			/// <summary>
			/// "n_cust" is also RewardItems.DELTA_CUSTOMIZATION_ITEMS.
			/// </summary>
			public const String CHANGE_CUSTOMIZATION_ITEMS = "n_cust";

			public const String COMPETITION_RANK = "comp_r";

			public const String COMPETITION_SCORE = "comp_s";

			public const String COMPETITION_SCORE_DIFF_UP = "comp_sd_up";

			public const String COMPETITION_SCORE_DIFF_DOWN = "comp_sd_down";

			/// <summary>
			/// Differs from ACTIVE_GAMEPLAY_EVENT_ID ("te_id") by the "act" segment.
			/// </summary>
			public const String ACTION_EVENT_ID = "te_act_id";

			public class Action
			{
				public const String TAP_BUTTON = "tap_button";

				public const String COLLECT_REWARD = "collect_reward";

				public const String COMPLETE_EVENT = "complete_event";

				public const String AUTO_OPEN = "auto_open";
			}
		}

		public static class LoadingScreenInfo
		{
			/// <summary>
			/// "duration" is also SESSION.DURATION.
			/// </summary>
			public const String DURATION = "duration";

			public const String HINT = "hint";

			public const String TYPE = "type";

			/// <summary>
			/// The only value defined for the TYPE key above.
			/// </summary>
			public class Type
			{
				public const String PHOTO_WITH_HINT_TEXT = "photo_hint_text";
			}
		}

		/// <summary>
		/// Two keys whose names indicate batching of tracking calls; no batching logic is defined
		/// here.
		/// </summary>
		public static class BatchTracking
		{
			public const String IS_BATCH_TRACKING = "is_batch_tracking";

			public const String QUEUED_CALLS = "queued_tracking_calls";
		}

		/// <summary>
		/// Percent keys for short, mid and long range, followed by count keys that all share the
		/// "ci_" prefix.
		/// </summary>
		public static class CannonInput
		{
			//FACT ENTRIES//
			public const String SHORT_RANGE_PERCENT = "ci_short";

			public const String MID_RANGE_PERCENT = "ci_mid";

			public const String LONG_RANGE_PERCENT = "ci_long";

			public const String NUM_TAPS = "ci_num_taps";

			public const String NUM_AIMS = "ci_num_aims";

			public const String NUM_CANCEL = "ci_num_cancel";

			public const String NUM_SHORT_START = "ci_short_start";

			public const String NUM_SHORT_CANCEL = "ci_short_cancel";
		}

		/// <summary>
		/// Net-change keys that reuse texts found elsewhere. The NET_COINS, NET_RESOURCE and
		/// NET_BOOST strings equal the RewardItems DELTA_* strings with the same text; for example,
		/// NET_BOOST2 and DELTA_BOOST_FIREBALL are both "nb2".
		/// </summary>
		public static class CityTransactions
		{
			//FACT ENTRIES//
			public const String LOCATION = "loc";

			public const String TRANSACTION_NAME = "ta";

			public const String NET_COINS = "nc";

			/// <summary>
			/// "nr1" to "nr3" differ from Progress.RESOURCE1 to RESOURCE3, which are "r1" to "r3"
			/// without the "n".
			/// </summary>
			public const String NET_RESOURCE1 = "nr1";

			public const String NET_RESOURCE2 = "nr2";

			public const String NET_RESOURCE3 = "nr3";

			public const String NET_BOOST1 = "nb1";

			public const String NET_BOOST2 = "nb2";

			public const String NET_BOOST3 = "nb3";

			/// <summary>
			/// The keys from here down describe builders, factories and buildings, and carry no "n"
			/// prefix.
			/// </summary>
			public const String BUILDERS_REQUIRED = "bldr_req";

			public const String FACTORY_CURRENT_TIER = "fac_tier";

			public const String FACTORY_FILL_PERCENT = "fac_fill";

			public const String BUILDING_IDENTIFIER = "bldg_id";
		}

		public static class CoffeeRush
		{
			public const String ACTION = "cr_action";

			/// <summary>
			/// "won_rounds" is also Quest.WON_ROUNDS.
			/// </summary>
			public const String WON_ROUNDS = "won_rounds";

			public const String COFFEE_RUSH_NUMBER = "cr_nb";

			public static class Action
			{
				public const String OPEN_INFO = "open_info";

				public const String REWARD_CLAIM = "reward_claim";

				public const String UNLOCKED_UPGRADE1 = "unlocked_upgrade1";

				public const String UNLOCKED_UPGRADE2 = "unlocked_upgrade2";

				public const String EVENT_END_ROUND = "event_end_round";

				public const String EVENT_END_TIME = "event_end_time";
			}
		}

		public static class CoinWheel
		{
			/// <summary>
			/// "origin" is spelled out in full here, while VideoAds.ORIGIN uses "orgn".
			/// </summary>
			public const String ORIGIN = "origin";

			public static class Origins
			{
				public const String MAP = "map";

				/// <summary>
				/// Values in this group are camelCase ("adDiamondButton"), not snake_case.
				/// </summary>
				public const String AD_DIAMOND_BUTTON = "adDiamondButton";

				public const String AD_WHEEL_SPIN = "adWheelSpin";
			}
		}

		public static class Collection
		{
			public const String ACTION = "coll_action";

			public const String COLLECTION_SET_ID = "coll_set_id";

			public const String COLLECTION_PROGRESS = "coll_progress";

			/// <summary>
			/// "days_played" is also Quest.DAYS_PLAYED_ON_JACKPOT.
			/// </summary>
			public const String DAYS_PLAYED = "days_played";

			public static class Action
			{
				public const String OPEN_COLLECTIONS = "open_collections";

				public const String COLLECTION_FINISHED = "collection_finished";

				public const String COLLECTION_SET_FINISHED = "collection_set_finished";

				public const String COLLECTION_INITIAL_REWARDS = "collection_initial_rewards";
			}
		}

		public static class DailyBonus
		{
			public const String ACTION = "dlb_action";

			public const String DAY = "dlb_day";

			public const String CYCLE = "dlb_cycle";

			public static class Action
			{
				/// <summary>
				/// "open" also appears as Missions.ActionType.OPEN and
				/// GenericEvents.SmallEventOverviewDialog.OPEN.
				/// </summary>
				public const String OPEN = "open";

				public const String COLLECT = "collect";

				public const String WATCH_VIDEO = "video";
			}
		}

		public static class DailyChallenge
		{
			/// <summary>
			/// Another "uuid" key, with the same text as HardCurrency.UUID.
			/// </summary>
			public const String UUID = "uuid";

			public const String OBJECTIVE_INDEX = "o_index";

			/// <summary>
			/// "r_type" and "r_amount" differ from RewardItems REWARD_TYPE ("rwd_t") and
			/// REWARD_AMOUNT ("rwd_a").
			/// </summary>
			public const String REWARD_TYPE = "r_type";

			public const String REWARD_AMOUNT = "r_amount";

			public const String STATE = "chl_state";

			public const String CITY = "city";

			public const String ITEMS_REMAINING = "itms_remain";

			public const String START_TIME = "start_ts";

			/// <summary>
			/// Values for the challenge state, despite the class name Step.
			/// </summary>
			public static class Step
			{
				public const String TIME_UP = "timeup";

				public const String INVALID = "invalid";

				public const String COLLECTED = "collected";

				public const String IN_PROGRESS = "in_progress";
			}
		}

		public static class DifficultyAdjustments
		{
			public const String BUBBLE_COLOR_DIFFICULTY_ADJUSTMENT = "bc_diffadj";

			public const String SHOT_COUNT_DIFFICULTY_ADJUSTMENT = "shot_diffadj";
		}

		public static class Funnel
		{
			/// <summary>
			/// "step_number" and "step_description" are separate from the "step" and "step_index"
			/// keys.
			/// </summary>
			public const String STEP_NUMBER = "step_number";

			public const String STEP_DESCRIPTION = "step_description";
		}

		public static class GDPR
		{
			public const String GDPR_AD = "gdpr_ad";
		}

		/// <summary>
		/// Each boost key is the ForBoost string plus "_bought" or "_used". The FREE_ variants put
		/// "free_" in front.
		/// </summary>
		public static class GameStatistics
		{
			public const String BOOST_REMOVE_HINGE_BOUGHT = "bst_rm_hinge_bought";

			public const String BOOST_REMOVE_HINGE_USED = "bst_rm_hinge_used";

			public const String BOOST_FIREBALL_BOUGHT = "bst_fireball_bought";

			public const String BOOST_FIREBALL_USED = "bst_fireball_used";

			public const String BOOST_BOMB_RUSH_BOUGHT = "bst_bmb_rsh_bought";

			public const String BOOST_BOMB_RUSH_USED = "bst_bmb_rsh_used";

			public const String COINS_SPENT = "sp_coins";

			public const String POWERUP_VIDEO_VISIBLE = "pwup_v";

			public const String POWERUP_VIDEO_WATCHABLE = "pwup_v_a";

			public const String FREE_BOOST_BOMB_RUSH = "free_bst_bmb_rsh";

			public const String FREE_BOOST_FIREBALL = "free_bst_fireball";

			public const String FREE_BOOST_REMOVE_HINGE = "free_bst_rm_hinge";

			/// <summary>
			/// The three *_ORIGIN constants have values ending in "_used", not "origin".
			/// </summary>
			public const String FREE_BOOST_BOMB_RUSH_ORIGIN = "free_bst_bmb_rsh_used";

			public const String FREE_BOOST_FIREBALL_ORIGIN = "free_bst_fireball_used";

			public const String FREE_BOOST_REMOVE_HINGE_ORIGIN = "free_bst_rm_hinge_used";
		}

		public static class GameplayResultAdWheel
		{
			/// <summary>
			/// Same "action" text as Facebook.ACTION.
			/// </summary>
			public const String ACTION = "action";

			public static class Action
			{
				public const String SPIN = "spin";

				public const String IGNORE = "ignore";
			}
		}

		/// <summary>
		/// Identity and language keys with short names such as "gcid" and "plusid".
		/// </summary>
		public static class General
		{
			public const String GAME_LANGUAGE = "game_lng";

			public const String GOOGLEPLUS_ID = "plusid";

			public const String GAMECENTER_ID = "gcid";
		}

		/// <summary>
		/// Event names and their parameter keys. The COMMAND value "command" is the same text as
		/// IncomeTable.Source.SBS_COMMAND.
		/// </summary>
		public static class GenericEvents
		{
			//keys
			public const String COMMAND = "command";

			public const String FORCE_UPDATE = "force_update";

			public const String SOFT_UPDATE_AFTER_ERROR = "soft_update_after_error";

			public const String SOFT_UPDATE_CLICKED = "soft_update_clicked";

			public const String END_OF_CONTENT_UPDATE = "end_of_content_update";

			public const String QUIT = "quit";

			public const String ALSANOR_NETWORK = "Alsanor_network";

			public const String TUTORIAL = "tutorial";

			/// <summary>
			/// "facebook_reward" is also IncomeTable.Source.FACEBOOK_BONUS, and GIFT_LINK below
			/// ("gift") matches IncomeTable.Source.GIFT_LINK.
			/// </summary>
			public const String FACEBOOK_BONUS = "facebook_reward";

			/// <summary>
			/// The same text as IncomeTable.Currency.UNLIMITED_LIVES.
			/// </summary>
			public const String UNLIMITED_LIVES = "unlimited_lives";

			public const String ABORT_CITY_LOAD = "abort_city_load";

			public const String TAP_DOWNLOAD_CITY = "tap_download_city";

			public const String GIFT_LINK = "gift";

			public const String SMALL_EVENT = "small_event";

			public const String USER_UNLOCKED_TIME_LOCKED_CONTENT = "user_unlocked_time_locked_content";

			/// <summary>
			/// "param", "st1" and "st2" are generic parameter keys for the events above.
			/// </summary>
			public static class Parameters
			{
				public const String PARAM = "param";

				public const String SUB_TYPE_1 = "st1";

				public const String SUB_TYPE_2 = "st2";
			}
			
			public static class SmallEventOverviewDialog
			{
				public const String OPEN = "open";

				public const String SHOW_ME = "show_me";
			}

			public static class Tutorial
			{
				public const String PLAY_BUTTON = "play_button";

				/// <summary>
				/// Values nested under the PLAY_BUTTON tutorial key.
				/// </summary>
				public static class PlayButton
				{
					public const String UNLOCK = "unlock";

					public const String UNLOCK_WITH_TIERS = "unlock_tiers";

					public const String BUILD_MONUMENT = "build_monument";
				}
			}
		}

		/// <summary>
		/// Currency names what was gained and Source names where it came from. Several values match
		/// strings produced elsewhere in this class.
		/// </summary>
		public static class IncomeTable
		{
			public static class Currency
			{
				public const String COINS = "coins";

				public const String LIVES = "lives";

				/// <summary>
				/// The resources are numbered 1 to 3 in the values, even though the names say
				/// common, rare and epic.
				/// </summary>
				public const String COMMON_RESOURCES = "resource1";

				public const String RARE_RESOURCES = "resource2";

				public const String EPIC_RESOURCES = "resource3";

				/// <summary>
				/// These three values equal the outputs of HardCurrency.Types.ForBoost.
				/// </summary>
				public const String HINGE_REMOVAL_BOOST = "bst_rm_hinge";

				public const String FIREBALL_BOOST = "bst_fireball";

				public const String BOMB_RUSH_BOOST = "bst_bmb_rsh";

				public const String UNLIMITED_LIVES = "unlimited_lives";

				public const String AD_WHEEL_SPIN = "ad_wheel_spin";

				public const String COIN_WHEEL_SPIN = "coin_wheel_spin";

				public const String QUEST_COLLECTIBLE = "quest_collectible";

				/// <summary>
				/// Each timed variant is "timed_free_" followed by the matching boost string above.
				/// </summary>
				public const String TIMED_HINGE_REMOVE_BOOST = "timed_free_bst_rm_hinge";

				public const String TIMED_FIREBALL_BOOST = "timed_free_bst_fireball";

				public const String TIMED_BOMB_RUSH_BOOST = "timed_free_bst_bmb_rsh";

				public const String TIMED_DOUBLE_COIN = "timed_double_coin";

				public const String TIMED_DOUBLE_RESOURCE = "timed_double_resource";

				public const String HAT = "hat";

				public const String BEAVER = "beaver";

				public const String COMPETITION_EVENT_CURRENCY = "competition_event_currency";

				public const String DAILY_CHALLENGE_ITEM = "daily_challenge_item";

				public const String PIGGY_COINS = "piggy_coins";

				public const String COLLECTABLE_COMMON = "collectable_common";

				public const String COLLECTABLE_RARE = "collectable_rare";

				public const String COLLECTABLE_EPIC = "collectable_epic";

				public const String COLLECTABLE_LEGENDARY = "collectable_legendary";
			}

			public static class Source
			{
				public const String AD_WHEEL = "ad_wheel";

				public const String BUILD_RESTAURANT = "build_restaurant";

				public const String COIN_WHEEL = "coin_wheel";

				public const String DAILY_CHALLENGE = "daily_challenge";

				public const String DAILY_LOGIN = "daily_login_bonus";

				public const String DEBUG = "debug_panel";

				/// <summary>
				/// The value is "level", not "end_of_round".
				/// </summary>
				public const String END_OF_ROUND = "level";

				public const String FACEBOOK_BONUS = "facebook_reward";

				public const String GIFT_LINK = "gift";

				/// <summary>
				/// The value "purchased_with_coins" does not match the constant's name.
				/// </summary>
				public const String HARD_CURRENCY = "purchased_with_coins";

				public const String MISSION = "mission";

				/// <summary>
				/// The constant's name differs from its value, "command", which matches
				/// GenericEvents.COMMAND.
				/// </summary>
				public const String SBS_COMMAND = "command";

				public const String IN_APP_PURCHASE = "in_app_purchase";

				public const String TIMED_EVENT = "timed_event";

				public const String TIME_LIMITED_OFFER = "time_limited_offer";
                
                public const String TRADER_DEAL = "trader_deal";

                public const String TUTORIAL = "tutorial";

                public const String VIDEO_AD = "video_ad";

                public const String PIGGY_BANK = "piggy_bank";

                public const String DAILY_DEAL = "daily_deal";

                public const String COFFEE_RUSH = "coffee_rush";

                /// <summary>
                /// "eor_ad_wheel" is also VideoAds.Origins.GAMEPLAY_RESULT.
                /// </summary>
                public const String GAMEPLAY_RESULT_AD_WHEEL = "eor_ad_wheel";

                /// <summary>
                /// These three match the ForQuestDifficulty return values exactly. QUEST_MAIN_PRIZE
                /// has no enum counterpart.
                /// </summary>
                public const String QUEST_EASY = "quest_easy";

                public const String QUEST_MEDIUM = "quest_medium";

                public const String QUEST_HARD = "quest_hard";

                public const String QUEST_MAIN_PRIZE = "quest_main_prize";

                public const String COLLECTION = "collection";

                public const String COLLECTION_SET = "collection_set";

                public const String COLLECTION_CONSOLATION = "collection_consolation";

                public const String COLLECTION_INTRO = "collection_intro";
            }
		}

		public static class Level
		{
			public const String CITY = "lvl_cty";

			public const String BRANCH = "lvl_brch";

			public const String LEVEL = "lvl_lvl";

			/// <summary>
			/// The tier key's value is "lvl_ep".
			/// </summary>
			public const String TIER = "lvl_ep";

			/// <summary>
			/// "lvl_id" is also Progress.LAST_PLAYED_LEVEL_ID.
			/// </summary>
			public const String ID = "lvl_id";
			
			public const String TIMED_EVENT_LEVEL_NUMBER = "te_lvl_nb";
		}

		public static class MonumentChurn
		{
			public const String PREDICTION_CLASS = "cla";

			public const String LOCATION_NODE_PATH = "loc";

			public const String MONUMENT_NAME = "mname";

			/// <summary>
			/// Feature value names sent along with PREDICTION_CLASS. The tier and group numbers are
			/// part of the key text.
			/// </summary>
			public static class FeatureValues
			{
				public const String FACTORY_1_BUILT = "factory1";
				public const String DAYS_SINCE_INSTALL = "churn_age";
				public const String NON_SPENDER = "non_sp";
				public const String WIN_RATE_GROUP_3_TIER_1 = "win_r_gr3t1";
				public const String WIN_RATE_GROUP_4_TIER_1 = "win_r_gr4t1";
				public const String AVERAGE_SHOTS_LEFT_T1 = "shot_left_t1";
				public const String WIN_RATE_TIER_2 = "win_r_t2";
				public const String WIN_RATE_TIER_3 = "win_r_t3";
				public const String TOTAL_WIN_COUNT = "total_w";
			}
		}

		public static class NativeCrosslinks
		{
			public const String EVENT_NATIVE_CROSSLINK_SHOW = "show";

			public const String EVENT_NATIVE_CROSSLINK_TAP = "tap";

			public const String EVENT_NATIVE_CROSSLINK_SHOW_INTERSTITIAL = "show_interstitial";

			public const String NATIVE_CROSSLINK_ID = "nc_id";

			public const String NATIVE_CROSSLINK_TYPE = "type";

			public const String NATIVE_CROSSLINK_EVENT = "evt";

			public const String NATIVE_CROSSLINK_STEP_INDEX = "step_index";
		}

		public static class PaymentFunnel
		{
			public const String PAYMENT_FUNNEL_UUID = "uuid";

			/// <summary>
			/// A separate key that carries the hard-currency funnel's id inside a payment-funnel
			/// event, distinct from this funnel's own "uuid".
			/// </summary>
			public const String PAYMENT_FUNNEL_HARD_CURRENCY_FLOW_UUID = "hc_funnel_uuid";

			public const String PAYMENT_FUNNEL_HARD_CURRENCY_ITEM = "hci";

			public const String PAYMENT_FUNNEL_FLOW = "flow";

			public const String PAYMENT_FUNNEL_COINS_REQUIRED = "coins_req";

			public const String PAYMENT_FUNNEL_IS_OUT_OF_COINS = "o_o_coins";

			public const String PAYMENT_FUNNEL_LOCATION = "loc";

			public const String PAYMENT_FUNNEL_MESSAGE = "message";

			public const String PAYMENT_FUNNEL_PRODUCT_ID = "prodid";

			public const String PAYMENT_FUNNEL_ORDER_ID = "order_id";

			public const String PAYMENT_FUNNEL_STEP = "step";

			public const String PAYMENT_FUNNEL_STEP_INDEX = "step_index";

			public const String PAYMENT_FUNNEL_DAILY_DEAL_ID = "daily_deal_id";

			/// <summary>
			/// Payment step names. Nothing here enforces their order.
			/// </summary>
			public static class Step
			{
				public const String OPEN_SHOP = "open_shop";

				public const String CANCELLED = "cancelled";

				public const String BUY_PRODUCT = "buy_product";

				public const String BUY_PRODUCT_FAILED = "buy_product_failed";

				public const String CANCELLED_DURING_BUY = "cancelled_during_buy";

				public const String VALIDATE_PRODUCT = "validate_product";

				public const String VALIDATE_PRODUCT_RESULT = "validate_product_result";

				public const String BUY_PRODUCT_SUCCESS = "buy_product_success";

				public const String IGNORING_ALREADY_APPLIED = "ignoring_already_applied";
			}
		}

		public static class Performance
		{
			public const String OPERATION = "op";

			public const String PARAMETER = "param";

			public const String PARAMETER_LEVEL = "param_lvl";

			/// <summary>
			/// "dur" is the short form; LoadingScreenInfo and SESSION use "duration".
			/// </summary>
			public const String DURATION = "dur";

			public const String HIGHEST_FRAMETIME = "hft";

			public const String ABOVE_THRESHOLD = "at";

			public static class Operations
			{
				public const String LOAD_LEVEL = "load_level";

				public const String LEVEL_OVERVIEW = "level_overview";

				public const String LOAD_MODAL = "load_modal";

				public const String LOAD_CITY = "load_city";

				public const String LOAD_WORLDHUB = "load_worldhub";
			}
		}

		public static class PiggyBank
		{
			public const String ACTION = "pb_action";

			public const String COINS = "pb_coins";

			public const String MAX_COINS = "pb_max_coins";

			public const String PIGGY_BANK_NUMBER = "pb_nb";

			public const String TIME_SINCE_MAX = "pb_max_time";

			public static class Action
			{
				/// <summary>
				/// The value is "open_btn", and AUTO_OPEN is "open_auto". The TimedEvent auto-open
				/// value is "auto_open", in the other word order.
				/// </summary>
				public const String OPEN = "open_btn";

				public const String AUTO_OPEN = "open_auto";

				public const String MIN_REACHED = "min_reached";

				public const String TAP_BUY = "tap_buy";

				public const String START = "start";
			}
		}

		/// <summary>
		/// Values only, as the existing comment notes; no keys are defined here.
		/// </summary>
		public static class PlayButtonBehaviour
		{
			//values
			public const String PLAY = "play";

			public const String BUILD = "build";

			public const String CITY = "city";
		}

		/// <summary>
		/// Snapshot keys. "lvl_id" here equals Level.ID.
		/// </summary>
		public static class Progress
		{
			public const String CURRENT_CITY = "c_c";

			public const String MAX_CITY = "max_c";

			public const String MAX_LEVEL = "max_l";

			public const String MAX_LEVEL_ID = "max_id";

			public const String MAX_LIVES = "max_lvs";

			public const String LAST_PLAYED_LEVEL_ID = "lvl_id";

			public const String RESOURCE1 = "r1";

			public const String RESOURCE2 = "r2";

			public const String RESOURCE3 = "r3";
		}

		public static class Quest
		{
			public const String ACTION = "quest_action";

			/// <summary>
			/// The name says difficulty, but the value is "quest_type".
			/// </summary>
			public const String QUEST_DIFFICULTY = "quest_type";

			public const String QUEST_TRACKING_ID = "quest_id";

			public const String QUEST_COLLECTIBLE_PROGRESS = "keys_progress";

			public const String WON_ROUNDS = "won_rounds";

			/// <summary>
			/// "days_played" also appears as Collection.DAYS_PLAYED.
			/// </summary>
			public const String DAYS_PLAYED_ON_JACKPOT = "days_played";

			public static class Action
			{
				public const String OPEN_QUESTS = "open_quests";

				public const String QUEST_FINISHED = "quest_finished";

				public const String SKIP_QUEST = "skip_quest";

				public const String ABORT_QUEST = "abort_quest";

				public const String PRIZE_UNLOCKED = "prize_unlocked";
			}
		}

		public static class RatingFunnel
		{
			/// <summary>
			/// Step values only; this group defines no key for them.
			/// </summary>
			public static class Step
			{
				public const String START = "start";

				public const String NO = "no_dont_like";

				public const String SUBMITTED_FEEDBACK = "submitted_feedback";

				public const String NO_FEEDBACK = "no_feedback";

				public const String YES = "yes_like";

				public const String RATE_NOW = "rate_app_now";

				public const String NEVER = "never";

				public const String LATER = "later";

				public const String CANCEL = "cancel";

				public const String IOS_NATIVE = "ios_native_handover";
			}
		}

		/// <summary>
		/// The delta keys here are the reference texts that CityTransactions, TimedEvent and
		/// Missions.Reward repeat.
		/// </summary>
		public static class RewardItems
		{
			public const String REWARD_INDEX = "rwd_i";

			public const String REWARD_TYPE = "rwd_t";

			public const String REWARD_AMOUNT = "rwd_a";

			public const String JACKPOT_PERCENTAGE = "jckp_p";

			public const String JACKPOT_REWARD_INDEX = "jckp_i";

			public const String JACKPOT_REWARD_NAME = "jckp_n";

			public const String DELTA_RESOURCE_1 = "nr1";

			public const String DELTA_RESOURCE_2 = "nr2";

			public const String DELTA_RESOURCE_3 = "nr3";

			public const String DELTA_BOOST_HINGE = "nb1";

			public const String DELTA_BOOST_FIREBALL = "nb2";

			public const String DELTA_BOOST_BOMB = "nb3";

			public const String DELTA_COINS = "nc";

			/// <summary>
			/// "nlive" is also SoftCurrency.NET_LIVES.
			/// </summary>
			public const String DELTA_LIVES = "nlive";

			public const String DELTA_UNLIMITED_LIVES = "n_ulive";

			public const String DELTA_CUSTOMIZATION_ITEMS = "n_cust";
		}

		public static class Round
		{
			public const String PREVIOUS_ROUND_ID = "p_rid";

			public const String SHOTS_GIVEN = "mmove";

			public const String SHOTS_FIRED = "move";

			public const String SHOTS_LEFT = "mvsleft";

			public const String EXTRA_SHOTS_BOUGHT = "mvs_xtra";

			public const String OBJECTIVE_TYPE = "obj_t";

			public const String OBJECTIVES_GIVEN = "mobj";

			public const String OBJECTIVES_DONE = "obj";

			public const String COMPANION_TYPE = "comp_t";

			/// <summary>
			/// The value is "s_y", which does not follow the constant's name.
			/// </summary>
			public const String PERCENT_COMPLETE = "s_y";

			public const String IS_IN_DAILY_CHALLENGE = "in_dc";

			public const String HAS_BUILDER_REWARD = "bldr";

			/// <summary>
			/// "sm_id" is also ShowMeButton.SHOW_ME_ID.
			/// </summary>
			public const String SHOW_ME_BUTTON_ID = "sm_id";

			public const String HAT_EQUIPPED_ID = "hat_id";

			public const String NO_HAT_ID = "none";

			public const String NET_COMPETITION_CURRENCY = "n_comp_cu";

			public const String OVER_THE_AIR_LEVEL_NAME = "over_the_air_json_level";

			/// <summary>
			/// Holds a prefix ending in a colon rather than a whole key.
			/// </summary>
			public const String SEGMENTED_LEVEL_PREFIX = "seg:";

			public const String PIXIE_BUILD_PERCENT = "pix";

			public const String EXTRA_SHOTS_PACKAGES_LEFT = "ex_shot_pack";
		}

		public static class SESSION
		{
			public const String DURATION = "duration";

			public const String ROUNDS_PLAYED = "rounds";

			/// <summary>
			/// The value is "startlvl".
			/// </summary>
			public const String MAX_LEVEL_ON_SESSION_START = "startlvl";

			public const String PRE_1_26_DEVICE_ID = "pre126deviceid";
		}

		public static class ShowMeButton
		{
			public const String SOURCE_TYPE = "s_t";

			public const String SOURCE_NAME = "s_n";

			public const String SUGGESTED_LEVEL = "sugg_lvl";

			public const String SHOW_ME_ID = "sm_id";

			/// <summary>
			/// These two are PascalCase source-type values, unlike the lower-case keys around them.
			/// </summary>
			public const String DAILY_CHALLENGE_SOURCE_TYPE = "DailyChallenge";

			public const String PLAY_BUTTON_SOURCE_TYPE = "PlayButton";

			public static class SourceName
			{
				public const String REACH_NEXT_BUILDING = "ReachNextBuilding";

				public const String MASTER_THE_CITY = "MasterTheCity";
			}
		}

		public static class SoftCurrency
		{
			/// <summary>
			/// "lives" equals IncomeTable.Currency.LIVES.
			/// </summary>
			public const String LIVES = "lives";

			public const String NET_LIVES = "nlive";

			public const String HAS_UNLIMITED_LIVES = "ulives";
		}

		public static class UseBoost
		{
			public const String BOOSTS_LEFT = "boosts_left";

			public const String BOOST_TYPE = "boost_type";
		}

		public static class VideoAds
		{
			/// <summary>
			/// The value is "in_gp", unlike HardCurrency.IN_GAMEPLAY, which is "ingame".
			/// </summary>
			public const String IN_GAMEPLAY = "in_gp";

			public const String AD_TIME = "adtime";

			public const String ORIGIN = "orgn";

			public const String PROVIDER = "provider";

			public const String USER_ACTION = "user_action";

			public static class Origins
			{
				public const String OUT_OF_LIVES = "out_of_lives";

				/// <summary>
				/// "ad_wheel" is also IncomeTable.Source.AD_WHEEL.
				/// </summary>
				public const String AD_WHEEL = "ad_wheel";

				public const String COMPANION_CHARGE = "companion_charge";

				public const String DAILY_BONUS = "daily_bonus";

				public const String GAMEPLAY_RESULT = "eor_ad_wheel";
			}

			public static class Providers
			{
				public const String FYBER = "fyber";
			}

			public static class UserActions
			{
				public const String START = "start";

				public const String END = "end";

				public const String CANCEL = "cancel";

				public const String FAIL = "fail";

				/// <summary>
				/// The value is "viewcapreached", written as one word.
				/// </summary>
				public const String VIDE_CAP_REACHED = "viewcapreached";

				public const String NO_INVENTORY = "noinventory";
			}
		}
	}

}
