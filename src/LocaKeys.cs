/*
 * Declares LocaKeys, a static class of 1498 public static readonly string fields whose values each
 * repeat the field's own name character for character, so a caller can name a key through a
 * compile-checked member instead of retyping the literal. There are no methods, no mutable state
 * and no required call order: the runtime assigns every field once during type initialization,
 * before the first read of any of them, and the values never change afterwards. Field names start
 * with upper-case area prefixes such as LOADING_, SHOP_, CITY_, SETTINGS_, TUTORIAL_, EVENT_ and
 * QUESTS_, and runs of one prefix are interleaved with runs of others rather than kept in a single
 * block.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Being static, the class can hold only static members and can never be instantiated or used as a
/// base type. It declares no static constructor, so the runtime may run the field initializers at
/// any moment up to the first read of a field, in textual order. Each initializer is a bare literal
/// and none reads another field, so moving, grouping or sorting the lines below never changes a
/// value.
/// </summary>
public static class LocaKeys
{ 
	/// <summary>
	/// Worked example of the pattern: the value here is the 27-character string
	/// LOADING_waiting_for_configs, and nameof(LocaKeys.LOADING_waiting_for_configs) yields the
	/// same 27 characters. Renaming the identifier with a refactoring tool leaves the literal
	/// unchanged, after which name and value differ, so keeping them equal means editing both.
	/// LOADING_ keys come in three runs: these three, the LOADING_update_ trio and the four
	/// starting at LOADING_soft_update_header, ten in all.
	/// </summary>
	public static readonly string LOADING_waiting_for_configs = "LOADING_waiting_for_configs";
	public static readonly string LOADING_loading = "LOADING_loading";
	public static readonly string LOADING_syncing_progress = "LOADING_syncing_progress";
	/// <summary>
	/// The fields are static readonly rather than const, so a key cannot serve as a switch case
	/// label, an attribute argument or a default parameter value, all of which need compile-time
	/// constants. In return, code in other assemblies reads the value at run time instead of having
	/// it copied in when it is compiled. These three are the first of eight separate SHOP_ runs in
	/// the class.
	/// </summary>
	public static readonly string SHOP_extra_label = "SHOP_extra_label";
	public static readonly string SHOP_best_offer = "SHOP_best_offer";
	public static readonly string SHOP_most_popular = "SHOP_most_popular";
	/// <summary>
	/// Seventeen CITY_ keys follow. Nine start with CITY_already_built_ (title, monument,
	/// new_levels, new_city, coming_soon, roadblock, restaurant, trader_title, trader). A tenth key
	/// of that family, CITY_already_built_ok, stands just after the DAILY_CHALLENGE_ block, which
	/// is harmless because a static field is found by its name and never by its position.
	/// </summary>
	public static readonly string CITY_already_built_title = "CITY_already_built_title";
	public static readonly string CITY_already_built_monument = "CITY_already_built_monument";
	/// <summary>
	/// These two differ only by the no_ infix. Member names in a class must be unique, and every
	/// value here equals its name, so no two fields in the class can hold the same string. A
	/// reverse lookup from a value back to its field would therefore always find at most one field.
	/// </summary>
	public static readonly string CITY_last_monument_next_city = "CITY_last_monument_next_city";
	public static readonly string CITY_last_monument_no_next_city = "CITY_last_monument_no_next_city";
	public static readonly string CITY_already_built_new_levels = "CITY_already_built_new_levels";
	public static readonly string CITY_already_built_new_city = "CITY_already_built_new_city";
	public static readonly string CITY_already_built_coming_soon = "CITY_already_built_coming_soon";
	public static readonly string CITY_already_built_roadblock = "CITY_already_built_roadblock";
	public static readonly string CITY_already_built_restaurant = "CITY_already_built_restaurant";
	public static readonly string CITY_trader_name = "CITY_trader_name";
	public static readonly string CITY_already_built_trader_title = "CITY_already_built_trader_title";
	public static readonly string CITY_already_built_trader = "CITY_already_built_trader";
	public static readonly string CITY_collect_builders_from_to = "CITY_collect_builders_from_to";
	/// <summary>
	/// Two keys end in _worksite here. CITY_choosable_factory_worksite and its _v2 form further
	/// down extend the same stem, so a search for worksite finds four keys in the class.
	/// </summary>
	public static readonly string CITY_factory_worksite = "CITY_factory_worksite";
	public static readonly string CITY_restaurant_worksite = "CITY_restaurant_worksite";
	public static readonly string CITY_factory_tier_label = "CITY_factory_tier_label";
	public static readonly string CITY_factory_tap_empty_label = "CITY_factory_tap_empty_label";
	/// <summary>
	/// Thirty-three consecutive SETTINGS_ keys. Eleven of them start with SETTINGS_tab_: a language
	/// header, a back button, seven extras_ entries and two notifications_ personalization entries.
	/// </summary>
	public static readonly string SETTINGS_menu_header = "SETTINGS_menu_header";
	public static readonly string SETTINGS_login_to_save = "SETTINGS_login_to_save";
	public static readonly string SETTINGS_achievements_button = "SETTINGS_achievements_button";
	public static readonly string SETTINGS_settings_button = "SETTINGS_settings_button";
	public static readonly string SETTINGS_credits_button = "SETTINGS_credits_button";
	public static readonly string SETTINGS_settings_header = "SETTINGS_settings_header";
	public static readonly string SETTINGS_music = "SETTINGS_music";
	public static readonly string SETTINGS_sfx = "SETTINGS_sfx";
	public static readonly string SETTINGS_sbs_user_id = "SETTINGS_sbs_user_id";
	public static readonly string SETTINGS_version = "SETTINGS_version";
	public static readonly string SETTINGS_help_button = "SETTINGS_help_button";
	public static readonly string SETTINGS_login = "SETTINGS_login";
	public static readonly string SETTINGS_logout = "SETTINGS_logout";
	public static readonly string SETTINGS_logging_in = "SETTINGS_logging_in";
	public static readonly string SETTINGS_ios_game_center_how_to_logout = "SETTINGS_ios_game_center_how_to_logout";
	public static readonly string SETTINGS_ios_game_center = "SETTINGS_ios_game_center";
	public static readonly string SETTINGS_notifications_header = "SETTINGS_notifications_header";
	public static readonly string SETTINGS_notifications_lives = "SETTINGS_notifications_lives";
	/// <summary>
	/// The base key and its _v2 form both stay defined as independent fields, so code that reads
	/// the base name keeps getting the base string. The same base-plus-_v2 arrangement recurs for
	/// CITY_factory_name_ keys, several CITY_mission_ keys and CITY_mission_completionist_ keys.
	/// </summary>
	public static readonly string SETTINGS_notifications_factories = "SETTINGS_notifications_factories";
	public static readonly string SETTINGS_notifications_factories_v2 = "SETTINGS_notifications_factories_v2";
	public static readonly string SETTINGS_notifications_daily_challenge = "SETTINGS_notifications_daily_challenge";
	public static readonly string SETTINGS_language_button_prefix = "SETTINGS_language_button_prefix";
	/// <summary>
	/// SETTINGS_tab_extras_ has seven members: daily_challenge, worldmap, inbox, customization,
	/// comingsoon, count_new and worldmap_levels. The worldmap key is a prefix of worldmap_levels,
	/// so a starts-with test on SETTINGS_tab_extras_worldmap matches both literals, while an
	/// equality test matches only one.
	/// </summary>
	public static readonly string SETTINGS_tab_language_header = "SETTINGS_tab_language_header";
	public static readonly string SETTINGS_tab_back_button = "SETTINGS_tab_back_button";
	public static readonly string SETTINGS_tab_extras_daily_challenge = "SETTINGS_tab_extras_daily_challenge";
	public static readonly string SETTINGS_tab_extras_worldmap = "SETTINGS_tab_extras_worldmap";
	public static readonly string SETTINGS_tab_extras_inbox = "SETTINGS_tab_extras_inbox";
	public static readonly string SETTINGS_tab_extras_customization = "SETTINGS_tab_extras_customization";
	public static readonly string SETTINGS_tab_extras_comingsoon = "SETTINGS_tab_extras_comingsoon";
	public static readonly string SETTINGS_tab_extras_count_new = "SETTINGS_tab_extras_count_new";
	public static readonly string SETTINGS_tab_extras_worldmap_levels = "SETTINGS_tab_extras_worldmap_levels";
	public static readonly string SETTINGS_tab_notifications_ad_personalization = "SETTINGS_tab_notifications_ad_personalization";
	public static readonly string SETTINGS_tab_notifications_game_personalization = "SETTINGS_tab_notifications_game_personalization";
	/// <summary>
	/// A lone CITY_start_level_ key sits between the SETTINGS_ and GENERAL_ runs. Eleven more start
	/// at CITY_start_level_mastered, and one more, CITY_start_level_coffeerush, appears just before
	/// the COFFEE_RUSH_ block, thirteen in all.
	/// </summary>
	public static readonly string CITY_start_level_level_label = "CITY_start_level_level_label";
	/// <summary>
	/// Fifteen GENERAL_ keys. Four keys ending in _label (x_of_y, plus, rank, x) come first. Then
	/// come six boost-name keys: three full names and the same three with a _short suffix, listed
	/// in the same order (screw_magnet, bomb_rush, fireball), so each _short key sits exactly three
	/// lines below its full counterpart.
	/// </summary>
	public static readonly string GENERAL_x_of_y_label = "GENERAL_x_of_y_label";
	public static readonly string GENERAL_plus_label = "GENERAL_plus_label";
	public static readonly string GENERAL_rank_label = "GENERAL_rank_label";
	public static readonly string GENERAL_x_label = "GENERAL_x_label";
	/// <summary>
	/// The boost stem is screw_magnet in these GENERAL_ keys but magnet in
	/// SHOP_boost_dialog_magnet_header and DAILY_BONUS_free_magnet, and magnets in
	/// QUESTS_description_use_magnets. So a key for one area cannot be produced by swapping the
	/// prefix of another, and each has to be reached through its own field.
	/// </summary>
	public static readonly string GENERAL_boost_name_screw_magnet = "GENERAL_boost_name_screw_magnet";
	public static readonly string GENERAL_boost_name_bomb_rush = "GENERAL_boost_name_bomb_rush";
	public static readonly string GENERAL_boost_name_fireball = "GENERAL_boost_name_fireball";
	public static readonly string GENERAL_boost_name_screw_magnet_short = "GENERAL_boost_name_screw_magnet_short";
	public static readonly string GENERAL_boost_name_bomb_rush_short = "GENERAL_boost_name_bomb_rush_short";
	public static readonly string GENERAL_boost_name_fireball_short = "GENERAL_boost_name_fireball_short";
	public static readonly string GENERAL_newspaper_loading = "GENERAL_newspaper_loading";
	/// <summary>
	/// The intro comic keys are numbered 1 to 4 with no zero entry, whereas the CITY_NAME_ animal
	/// series near the end runs from _00 to _05. Any key built from an index must use the matching
	/// base, start value and padding, because a string that is not one of these literals has no
	/// field here.
	/// </summary>
	public static readonly string GENERAL_intro_comic_1 = "GENERAL_intro_comic_1";
	public static readonly string GENERAL_intro_comic_2 = "GENERAL_intro_comic_2";
	public static readonly string GENERAL_intro_comic_3 = "GENERAL_intro_comic_3";
	public static readonly string GENERAL_intro_comic_4 = "GENERAL_intro_comic_4";
	/// <summary>
	/// These are the first five GAMEPLAY_ keys. The prefix returns in four more runs: 24 keys from
	/// GAMEPLAY_objective_dialog_title, nine numbered effect keys, seven keys around
	/// GAMEPLAY_video_ad_dialogue_rewards, and GAMEPLAY_boost_button_free inside the DAILY_BONUS_
	/// run. That makes 46 GAMEPLAY_ keys in all.
	/// </summary>
	public static readonly string GAMEPLAY_level_failed = "GAMEPLAY_level_failed";
	public static readonly string GAMEPLAY_objective_complete = "GAMEPLAY_objective_complete";
	/// <summary>
	/// String equality with == is ordinal and case-sensitive, and every value keeps the exact case
	/// and spelling of its name. So two keys that differ only by a suffix, as these two do, or only
	/// by the case of one letter, never compare equal.
	/// </summary>
	public static readonly string GAMEPLAY_objective_complete_caps = "GAMEPLAY_objective_complete_caps";
	public static readonly string GAMEPLAY_tap_to_speed_up = "GAMEPLAY_tap_to_speed_up";
	public static readonly string GAMEPLAY_no_hinge_on_screen = "GAMEPLAY_no_hinge_on_screen";
	/// <summary>
	/// Ten SHOP_ keys. The first six are header/description pairs for magnet, fireball and
	/// bomb_rush, in that order. The reach-level key and three extra_shots keys follow.
	/// </summary>
	public static readonly string SHOP_boost_dialog_magnet_header = "SHOP_boost_dialog_magnet_header";
	public static readonly string SHOP_boost_dialog_magnet_description = "SHOP_boost_dialog_magnet_description";
	public static readonly string SHOP_boost_dialog_fireball_header = "SHOP_boost_dialog_fireball_header";
	public static readonly string SHOP_boost_dialog_fireball_description = "SHOP_boost_dialog_fireball_description";
	public static readonly string SHOP_boost_dialog_bomb_rush_header = "SHOP_boost_dialog_bomb_rush_header";
	public static readonly string SHOP_boost_dialog_bomb_rush_description = "SHOP_boost_dialog_bomb_rush_description";
	public static readonly string SHOP_boost_dialog_reach_level_to_unlock = "SHOP_boost_dialog_reach_level_to_unlock";
	/// <summary>
	/// The three extra_shots keys are dialog_header, single_dialog_header and packs_header. The
	/// first two share only the text SHOP_extra_shots_ before they part, and SHOP_extra_label at
	/// the top of the class is a different stem altogether.
	/// </summary>
	public static readonly string SHOP_extra_shots_dialog_header = "SHOP_extra_shots_dialog_header";
	public static readonly string SHOP_extra_shots_single_dialog_header = "SHOP_extra_shots_single_dialog_header";
	public static readonly string SHOP_extra_shots_packs_header = "SHOP_extra_shots_packs_header";
	/// <summary>
	/// Twenty-four GAMEPLAY_ keys, grouped by infix: seven objective_dialog_ keys, three
	/// out_of_shots keys, four pause_dialog_ keys, seven results keys and three tutorial_ keys. Six
	/// more GAMEPLAY_objective_dialog_ keys (need_instant_help, ok, no_thanks, watch_ad,
	/// watch_ad_tutorial, video_message_comeback) appear next to
	/// GAMEPLAY_video_ad_dialogue_rewards.
	/// </summary>
	public static readonly string GAMEPLAY_objective_dialog_title = "GAMEPLAY_objective_dialog_title";
	public static readonly string GAMEPLAY_objective_dialog_tap_continue = "GAMEPLAY_objective_dialog_tap_continue";
	/// <summary>
	/// Five objective_dialog_ keys end in _verb: hinges, balloon, collectibles, fire and
	/// pigeon_house. Each is a separate field, so adding a sixth objective stem means adding a
	/// sixth field with its matching literal.
	/// </summary>
	public static readonly string GAMEPLAY_objective_dialog_hinges_verb = "GAMEPLAY_objective_dialog_hinges_verb";
	public static readonly string GAMEPLAY_objective_dialog_balloon_verb = "GAMEPLAY_objective_dialog_balloon_verb";
	public static readonly string GAMEPLAY_objective_dialog_collectibles_verb = "GAMEPLAY_objective_dialog_collectibles_verb";
	public static readonly string GAMEPLAY_objective_dialog_fire_verb = "GAMEPLAY_objective_dialog_fire_verb";
	public static readonly string GAMEPLAY_objective_dialog_pigeon_house_verb = "GAMEPLAY_objective_dialog_pigeon_house_verb";
	/// <summary>
	/// Three GAMEPLAY_out_of_shots keys. The TUTORIAL_speech_out_of_shots keys and
	/// TUTORIAL_out_of_shots_free_label further up share the out_of_shots text but carry a
	/// different prefix, so each is reached by its own name.
	/// </summary>
	public static readonly string GAMEPLAY_out_of_shots = "GAMEPLAY_out_of_shots";
	public static readonly string GAMEPLAY_out_of_shots_more_shots_available = "GAMEPLAY_out_of_shots_more_shots_available";
	public static readonly string GAMEPLAY_out_of_shots_use_button = "GAMEPLAY_out_of_shots_use_button";
	/// <summary>
	/// Four pause_dialog_ keys. GAMEPLAY_pause_dialog_music and _sfx sit beside SETTINGS_music and
	/// SETTINGS_sfx as separate fields with separate values, so editing one literal leaves the
	/// other untouched. Pause-dialog headers also exist under EVENT_treasurehunt_ and
	/// EVENT_survival_, three in all.
	/// </summary>
	public static readonly string GAMEPLAY_pause_dialog_header = "GAMEPLAY_pause_dialog_header";
	public static readonly string GAMEPLAY_pause_dialog_music = "GAMEPLAY_pause_dialog_music";
	public static readonly string GAMEPLAY_pause_dialog_sfx = "GAMEPLAY_pause_dialog_sfx";
	public static readonly string GAMEPLAY_pause_dialog_level_header = "GAMEPLAY_pause_dialog_level_header";
	/// <summary>
	/// Seven results keys: five under GAMEPLAY_results_dialog_ (header, you_won, you_received, two
	/// badge_ keys), one more _dialog_claim, and GAMEPLAY_results_all_claimed. The last one drops
	/// the _dialog infix, so a prefix search for GAMEPLAY_results_dialog_ returns six of the seven.
	/// </summary>
	public static readonly string GAMEPLAY_results_dialog_header = "GAMEPLAY_results_dialog_header";
	public static readonly string GAMEPLAY_results_dialog_you_won = "GAMEPLAY_results_dialog_you_won";
	public static readonly string GAMEPLAY_results_dialog_you_received = "GAMEPLAY_results_dialog_you_received";
	public static readonly string GAMEPLAY_results_dialog_badge_new = "GAMEPLAY_results_dialog_badge_new";
	public static readonly string GAMEPLAY_results_dialog_badge_highscore = "GAMEPLAY_results_dialog_badge_highscore";
	public static readonly string GAMEPLAY_results_dialog_claim = "GAMEPLAY_results_dialog_claim";
	public static readonly string GAMEPLAY_results_all_claimed = "GAMEPLAY_results_all_claimed";
	/// <summary>
	/// These three tutorial keys carry the GAMEPLAY_ prefix with a tutorial_ infix, unlike the many
	/// keys whose prefix is TUTORIAL_ itself. A search by prefix for tutorial content has to cover
	/// both spellings.
	/// </summary>
	public static readonly string GAMEPLAY_tutorial_aim_here = "GAMEPLAY_tutorial_aim_here";
	public static readonly string GAMEPLAY_tutorial_bubble_swap = "GAMEPLAY_tutorial_bubble_swap";
	public static readonly string GAMEPLAY_tutorial_pop_up_got_it = "GAMEPLAY_tutorial_pop_up_got_it";
	/// <summary>
	/// The LOADING_update_ trio (header, info, button) matches the shape of the
	/// LOADING_soft_update_ trio below (header, text, button), but the middle keys differ (info
	/// here, text there). The two sets do not share one pattern of endings.
	/// </summary>
	public static readonly string LOADING_update_header = "LOADING_update_header";
	public static readonly string LOADING_update_info = "LOADING_update_info";
	public static readonly string LOADING_update_button = "LOADING_update_button";
	/// <summary>
	/// Eight SHOP_ keys: out_of_coins_header, two purchase_failed keys, purchase_successful,
	/// coin_shop_no_connection, shop_lives_full and two video_ad_successful keys. SHOP_out_of_coins
	/// itself, with no suffix, is a separate field in a later SHOP_ run.
	/// </summary>
	public static readonly string SHOP_out_of_coins_header = "SHOP_out_of_coins_header";
	public static readonly string SHOP_purchase_failed = "SHOP_purchase_failed";
	public static readonly string SHOP_purchase_failed_button = "SHOP_purchase_failed_button";
	public static readonly string SHOP_purchase_successful = "SHOP_purchase_successful";
	public static readonly string SHOP_coin_shop_no_connection = "SHOP_coin_shop_no_connection";
	public static readonly string SHOP_shop_lives_full = "SHOP_shop_lives_full";
	public static readonly string SHOP_video_ad_successful_title = "SHOP_video_ad_successful_title";
	public static readonly string SHOP_video_ad_successful_life_refilled = "SHOP_video_ad_successful_life_refilled";
	/// <summary>
	/// Seventeen CITY_ keys: eleven CITY_start_level_ keys, two end_of_content keys and four
	/// quit_dialog keys (header, text, yes, no).
	/// </summary>
	public static readonly string CITY_start_level_mastered = "CITY_start_level_mastered";
	public static readonly string CITY_start_level_rewards = "CITY_start_level_rewards";
	/// <summary>
	/// The tier keys carry the numbers 1 to 3 after an underscore. CITY_start_level_tier_completed
	/// is a fourth, separate field rather than a tier_4, so the numbered keys stop at 3.
	/// </summary>
	public static readonly string CITY_start_level_tier_1 = "CITY_start_level_tier_1";
	public static readonly string CITY_start_level_tier_2 = "CITY_start_level_tier_2";
	public static readonly string CITY_start_level_tier_3 = "CITY_start_level_tier_3";
	public static readonly string CITY_start_level_tier_completed = "CITY_start_level_tier_completed";
	public static readonly string CITY_start_level_select_booster = "CITY_start_level_select_booster";
	public static readonly string CITY_start_level_unlock_first = "CITY_start_level_unlock_first";
	public static readonly string CITY_start_level_recommended_boost_banner = "CITY_start_level_recommended_boost_banner";
	public static readonly string CITY_start_level_recommended_boost_text = "CITY_start_level_recommended_boost_text";
	public static readonly string CITY_start_level_unlock_at_level = "CITY_start_level_unlock_at_level";
	/// <summary>
	/// CITY_end_of_content_dialog and _ok form one pair. CITY_split_city_end_content and
	/// DEMO_end_of_content are separate fields with other stems, so none of the three is derived
	/// from another.
	/// </summary>
	public static readonly string CITY_end_of_content_dialog = "CITY_end_of_content_dialog";
	public static readonly string CITY_end_of_content_ok = "CITY_end_of_content_ok";
	/// <summary>
	/// Yes/no pairs like this one also exist under RATE_ME_do_you_like_,
	/// EVENT_survival_areyousure_button_, EVENT_competition_powerups_areyousure_ and
	/// QUESTS_questscreen_. Each pair is its own pair of fields, so editing one leaves the others
	/// as they are.
	/// </summary>
	public static readonly string CITY_quit_dialog_header = "CITY_quit_dialog_header";
	public static readonly string CITY_quit_dialog_text = "CITY_quit_dialog_text";
	public static readonly string CITY_quit_dialog_yes = "CITY_quit_dialog_yes";
	public static readonly string CITY_quit_dialog_no = "CITY_quit_dialog_no";
	/// <summary>
	/// Four LOADING_ keys: the soft_update_ header, text and button trio, and
	/// LOADING_city_update_popup_body. The last one has no header or button partner in this class.
	/// </summary>
	public static readonly string LOADING_soft_update_header = "LOADING_soft_update_header";
	public static readonly string LOADING_soft_update_text = "LOADING_soft_update_text";
	public static readonly string LOADING_soft_update_button = "LOADING_soft_update_button";
	public static readonly string LOADING_city_update_popup_body = "LOADING_city_update_popup_body";
	/// <summary>
	/// Thirty-two CITY_ keys in nine sub-runs: four build_factory, five build_monument, three
	/// build_restaurant, one build_roadblock, five trader, three upgrade_factory, five factory
	/// naming and choosing keys, their five _v2 copies, and CITY_monument_locked_popup.
	/// </summary>
	public static readonly string CITY_build_factory_title = "CITY_build_factory_title";
	public static readonly string CITY_build_factory_produces = "CITY_build_factory_produces";
	public static readonly string CITY_build_factory_requirements = "CITY_build_factory_requirements";
	public static readonly string CITY_build_factory_build_button = "CITY_build_factory_build_button";
	/// <summary>
	/// Five build_monument keys: title, build_button, show_me_button, pay_button_description and
	/// show_me_description. The two show_me keys differ only in their last word, button or
	/// description.
	/// </summary>
	public static readonly string CITY_build_monument_title = "CITY_build_monument_title";
	public static readonly string CITY_build_monument_build_button = "CITY_build_monument_build_button";
	public static readonly string CITY_build_monument_show_me_button = "CITY_build_monument_show_me_button";
	public static readonly string CITY_build_monument_pay_button_description = "CITY_build_monument_pay_button_description";
	public static readonly string CITY_build_monument_show_me_description = "CITY_build_monument_show_me_description";
	public static readonly string CITY_build_restaurant_title = "CITY_build_restaurant_title";
	public static readonly string CITY_build_restaurant_claim = "CITY_build_restaurant_claim";
	public static readonly string CITY_build_restaurant_show_me_button = "CITY_build_restaurant_show_me_button";
	public static readonly string CITY_build_roadblock_title = "CITY_build_roadblock_title";
	/// <summary>
	/// Five CITY_trader_ keys run from header to show_me. A sixth, CITY_trader_name, sits in the
	/// first CITY_ run. CITY_already_built_trader and CITY_mission_trade are further fields with
	/// different stems.
	/// </summary>
	public static readonly string CITY_trader_header = "CITY_trader_header";
	public static readonly string CITY_trader_you_give = "CITY_trader_you_give";
	public static readonly string CITY_trader_you_get = "CITY_trader_you_get";
	public static readonly string CITY_trader_deal = "CITY_trader_deal";
	public static readonly string CITY_trader_show_me = "CITY_trader_show_me";
	/// <summary>
	/// Three upgrade_factory keys. The related CITY_mission_upgrade_factory and its _v2, and
	/// QUESTS_description_upgrade_factories with a plural stem, are distinct fields far below.
	/// </summary>
	public static readonly string CITY_upgrade_factory_title = "CITY_upgrade_factory_title";
	public static readonly string CITY_upgrade_factory_description = "CITY_upgrade_factory_description";
	public static readonly string CITY_upgrade_factory_choose_title = "CITY_upgrade_factory_choose_title";
	/// <summary>
	/// CITY_factory_name_ runs through common, rare and epic. The COLLECTIONS_rarity_ keys near the
	/// end use the single letters C, R, E and L instead, so the two sets share no suffix.
	/// </summary>
	public static readonly string CITY_factory_name_common = "CITY_factory_name_common";
	public static readonly string CITY_factory_name_rare = "CITY_factory_name_rare";
	public static readonly string CITY_factory_name_epic = "CITY_factory_name_epic";
	public static readonly string CITY_choosable_factory_worksite = "CITY_choosable_factory_worksite";
	public static readonly string CITY_chose_your_factory = "CITY_chose_your_factory";
	/// <summary>
	/// These five _v2 keys match the five lines from CITY_factory_name_common to
	/// CITY_chose_your_factory one for one, in the same order, with _v2 appended. Both sets stay
	/// defined, and which set a caller reads depends only on the field it names.
	/// </summary>
	public static readonly string CITY_factory_name_common_v2 = "CITY_factory_name_common_v2";
	public static readonly string CITY_factory_name_rare_v2 = "CITY_factory_name_rare_v2";
	public static readonly string CITY_factory_name_epic_v2 = "CITY_factory_name_epic_v2";
	public static readonly string CITY_choosable_factory_worksite_v2 = "CITY_choosable_factory_worksite_v2";
	public static readonly string CITY_chose_your_factory_v2 = "CITY_chose_your_factory_v2";
	public static readonly string CITY_monument_locked_popup = "CITY_monument_locked_popup";
	/// <summary>
	/// Sixteen DAILY_CHALLENGE_ keys, the only run with this prefix. Its keys cover title, collect,
	/// reward, claim and show_me buttons, requirements, rewards_to_win, a different_city pair (base
	/// and _ok), and three items with quotes.
	/// </summary>
	public static readonly string DAILY_CHALLENGE_title = "DAILY_CHALLENGE_title";
	public static readonly string DAILY_CHALLENGE_collect_for = "DAILY_CHALLENGE_collect_for";
	public static readonly string DAILY_CHALLENGE_reward = "DAILY_CHALLENGE_reward";
	public static readonly string DAILY_CHALLENGE_confuzius_says = "DAILY_CHALLENGE_confuzius_says";
	public static readonly string DAILY_CHALLENGE_claim_button = "DAILY_CHALLENGE_claim_button";
	public static readonly string DAILY_CHALLENGE_show_me_button = "DAILY_CHALLENGE_show_me_button";
	public static readonly string DAILY_CHALLENGE_requirements = "DAILY_CHALLENGE_requirements";
	public static readonly string DAILY_CHALLENGE_rewards_to_win = "DAILY_CHALLENGE_rewards_to_win";
	public static readonly string DAILY_CHALLENGE_different_city = "DAILY_CHALLENGE_different_city";
	/// <summary>
	/// Three items, mustache, party_hat and sunglasses, each have a name key and a _quote key. They
	/// are listed as three names, then three quotes, so each _quote key sits exactly three lines
	/// below its name key. CUSTOMIZATION_hat_sunglasses further down is an unrelated field.
	/// </summary>
	public static readonly string DAILY_CHALLENGE_mustache = "DAILY_CHALLENGE_mustache";
	public static readonly string DAILY_CHALLENGE_party_hat = "DAILY_CHALLENGE_party_hat";
	public static readonly string DAILY_CHALLENGE_sunglasses = "DAILY_CHALLENGE_sunglasses";
	public static readonly string DAILY_CHALLENGE_mustache_quote = "DAILY_CHALLENGE_mustache_quote";
	public static readonly string DAILY_CHALLENGE_party_hat_quote = "DAILY_CHALLENGE_party_hat_quote";
	public static readonly string DAILY_CHALLENGE_sunglasses_quote = "DAILY_CHALLENGE_sunglasses_quote";
	public static readonly string DAILY_CHALLENGE_different_city_ok = "DAILY_CHALLENGE_different_city_ok";
	/// <summary>
	/// By name this key belongs to the CITY_already_built_ family near the top of the class. Its
	/// position has no effect, since C# resolves a static field by name.
	/// </summary>
	public static readonly string CITY_already_built_ok = "CITY_already_built_ok";
	/// <summary>
	/// Sixty-two TUTORIAL_ keys. The first twelve all start with TUTORIAL_popup_. From
	/// TUTORIAL_speech_welcome_intro on, speech_ and popup_ keys are interleaved. Numbered series
	/// such as pockets_intro_replica_1 to _3, intro_1 to _3, companion_intro_1 to _3 and
	/// city_outro_1 to _4 are spelled out as separate fields rather than built from a counter.
	/// </summary>
	public static readonly string TUTORIAL_popup_match_three = "TUTORIAL_popup_match_three";
	public static readonly string TUTORIAL_popup_bubble_bounce = "TUTORIAL_popup_bubble_bounce";
	public static readonly string TUTORIAL_popup_chain_reaction = "TUTORIAL_popup_chain_reaction";
	public static readonly string TUTORIAL_popup_golden_hinge = "TUTORIAL_popup_golden_hinge";
	public static readonly string TUTORIAL_popup_collectible = "TUTORIAL_popup_collectible";
	public static readonly string TUTORIAL_popup_companion = "TUTORIAL_popup_companion";
	public static readonly string TUTORIAL_popup_objective_balloon_block = "TUTORIAL_popup_objective_balloon_block";
	public static readonly string TUTORIAL_popup_objective_balloon_bounce = "TUTORIAL_popup_objective_balloon_bounce";
	public static readonly string TUTORIAL_popup_objective_fire = "TUTORIAL_popup_objective_fire";
	public static readonly string TUTORIAL_popup_hinge = "TUTORIAL_popup_hinge";
	/// <summary>
	/// TUTORIAL_popup_objective_pigeon_house and _pigeon_screw are two of three pigeon keys. The
	/// third, TUTORIAL_popup_objective_pigeon_shell, stands alone just before the PIGGYBANK_ block.
	/// </summary>
	public static readonly string TUTORIAL_popup_objective_pigeon_house = "TUTORIAL_popup_objective_pigeon_house";
	public static readonly string TUTORIAL_popup_objective_pigeon_screw = "TUTORIAL_popup_objective_pigeon_screw";
	public static readonly string TUTORIAL_speech_welcome_intro = "TUTORIAL_speech_welcome_intro";
	public static readonly string TUTORIAL_speech_welcome_tap_level = "TUTORIAL_speech_welcome_tap_level";
	/// <summary>
	/// Three numbered replica keys, 1 to 3, then TUTORIAL_speech_pockets_intro_tap_incentive. A
	/// fourth replica index names no field in this class.
	/// </summary>
	public static readonly string TUTORIAL_speech_pockets_intro_replica_1 = "TUTORIAL_speech_pockets_intro_replica_1";
	public static readonly string TUTORIAL_speech_pockets_intro_replica_2 = "TUTORIAL_speech_pockets_intro_replica_2";
	public static readonly string TUTORIAL_speech_pockets_intro_replica_3 = "TUTORIAL_speech_pockets_intro_replica_3";
	public static readonly string TUTORIAL_speech_pockets_intro_tap_incentive = "TUTORIAL_speech_pockets_intro_tap_incentive";
	/// <summary>
	/// Two daily_challenge intro speech keys, concept and click_here. They are the TUTORIAL_ side
	/// of the DAILY_CHALLENGE_ keys higher up.
	/// </summary>
	public static readonly string TUTORIAL_speech_daily_challenge_intro_concept = "TUTORIAL_speech_daily_challenge_intro_concept";
	public static readonly string TUTORIAL_speech_daily_challenge_intro_click_here = "TUTORIAL_speech_daily_challenge_intro_click_here";
	/// <summary>
	/// Three TUTORIAL_speech_monument_ keys: not_enough_resources, press_show_me and
	/// highlight_resources. TUTORIAL_speech_monument and TUTORIAL_popup_monument further down use
	/// the bare stem.
	/// </summary>
	public static readonly string TUTORIAL_speech_monument_not_enough_resources = "TUTORIAL_speech_monument_not_enough_resources";
	public static readonly string TUTORIAL_speech_monument_press_show_me = "TUTORIAL_speech_monument_press_show_me";
	public static readonly string TUTORIAL_speech_monument_highlight_resources = "TUTORIAL_speech_monument_highlight_resources";
	/// <summary>
	/// Four out_of_shots tutorial keys. Two are speech_ keys (base and _bundles),
	/// TUTORIAL_out_of_shots_free_label has no speech_ infix, and TUTORIAL_choose_shots_package has
	/// neither infix.
	/// </summary>
	public static readonly string TUTORIAL_speech_out_of_shots = "TUTORIAL_speech_out_of_shots";
	public static readonly string TUTORIAL_speech_out_of_shots_bundles = "TUTORIAL_speech_out_of_shots_bundles";
	public static readonly string TUTORIAL_out_of_shots_free_label = "TUTORIAL_out_of_shots_free_label";
	public static readonly string TUTORIAL_choose_shots_package = "TUTORIAL_choose_shots_package";
	/// <summary>
	/// Two boost_shop speech keys. Four more boost tutorial keys (boost_use_tutorial, its
	/// _reminder, boost_purchase_tutorial and boost_shop_tutorial_free_label) appear later, between
	/// the GAMEPLAY_objective_dialog_ keys and the EVENT_treasurehunt_ run.
	/// </summary>
	public static readonly string TUTORIAL_speech_boost_shop_intro = "TUTORIAL_speech_boost_shop_intro";
	public static readonly string TUTORIAL_speech_boost_shop_buy = "TUTORIAL_speech_boost_shop_buy";
	/// <summary>
	/// Two TUTORIAL_ingame_wheel_ keys, panel_button and spin_button. TUTORIAL_wheel, near the
	/// UI_timelock_ block, is a separate field with a shorter name.
	/// </summary>
	public static readonly string TUTORIAL_ingame_wheel_panel_button = "TUTORIAL_ingame_wheel_panel_button";
	public static readonly string TUTORIAL_ingame_wheel_spin_button = "TUTORIAL_ingame_wheel_spin_button";
	public static readonly string TUTORIAL_speech_mission_button = "TUTORIAL_speech_mission_button";
	/// <summary>
	/// TUTORIAL_speech_intro_1_abtest sits between intro_1 and intro_2 as a separate field with its
	/// own value. Reading TUTORIAL_speech_intro_1 never yields the _abtest string, so any choice
	/// between the two has to be made where the fields are read.
	/// </summary>
	public static readonly string TUTORIAL_speech_intro_1 = "TUTORIAL_speech_intro_1";
	public static readonly string TUTORIAL_speech_intro_1_abtest = "TUTORIAL_speech_intro_1_abtest";
	public static readonly string TUTORIAL_speech_intro_2 = "TUTORIAL_speech_intro_2";
	public static readonly string TUTORIAL_speech_intro_3 = "TUTORIAL_speech_intro_3";
	/// <summary>
	/// Two numbered popups, collect_tomato_1 and _2, with TUTORIAL_speech_collect_tomato between
	/// them. The speech key carries no number, so the numbers here count popups only.
	/// </summary>
	public static readonly string TUTORIAL_popup_collect_tomato_1 = "TUTORIAL_popup_collect_tomato_1";
	public static readonly string TUTORIAL_speech_collect_tomato = "TUTORIAL_speech_collect_tomato";
	public static readonly string TUTORIAL_popup_collect_tomato_2 = "TUTORIAL_popup_collect_tomato_2";
	/// <summary>
	/// Five keys: beaver intro as a popup and as a speech, rico_stages as a speech and as a popup
	/// (listed in that order), and TUTORIAL_popup_beaver_building. Only the stem after speech_ or
	/// popup_ ties these pairs together.
	/// </summary>
	public static readonly string TUTORIAL_popup_beaver_intro = "TUTORIAL_popup_beaver_intro";
	public static readonly string TUTORIAL_speech_beaver_intro = "TUTORIAL_speech_beaver_intro";
	public static readonly string TUTORIAL_speech_rico_stages = "TUTORIAL_speech_rico_stages";
	public static readonly string TUTORIAL_popup_rico_stages = "TUTORIAL_popup_rico_stages";
	public static readonly string TUTORIAL_popup_beaver_building = "TUTORIAL_popup_beaver_building";
	public static readonly string TUTORIAL_speech_monument = "TUTORIAL_speech_monument";
	public static readonly string TUTORIAL_popup_monument = "TUTORIAL_popup_monument";
	/// <summary>
	/// Three companion intro speech keys numbered 1 to 3. The earlier TUTORIAL_popup_companion
	/// shares the word companion but not the intro_ stem.
	/// </summary>
	public static readonly string TUTORIAL_speech_companion_intro_1 = "TUTORIAL_speech_companion_intro_1";
	public static readonly string TUTORIAL_speech_companion_intro_2 = "TUTORIAL_speech_companion_intro_2";
	public static readonly string TUTORIAL_speech_companion_intro_3 = "TUTORIAL_speech_companion_intro_3";
	/// <summary>
	/// Three build_factory speech keys: _1, _1_new and _2. The _new suffix is part of the literal,
	/// so TUTORIAL_speech_build_factory_1 and _1_new are two distinct strings, and both stay
	/// available.
	/// </summary>
	public static readonly string TUTORIAL_speech_build_factory_1 = "TUTORIAL_speech_build_factory_1";
	public static readonly string TUTORIAL_speech_build_factory_1_new = "TUTORIAL_speech_build_factory_1_new";
	public static readonly string TUTORIAL_speech_build_factory_2 = "TUTORIAL_speech_build_factory_2";
	public static readonly string TUTORIAL_speech_trader_intro = "TUTORIAL_speech_trader_intro";
	public static readonly string TUTORIAL_popup_trader_intro = "TUTORIAL_popup_trader_intro";
	/// <summary>
	/// Four numbered city_outro speech keys with TUTORIAL_popup_city_outro placed between _2 and
	/// _3. CITY19_speech_city_outro_1 to _4 further down have the same endings under another prefix
	/// and are separate fields.
	/// </summary>
	public static readonly string TUTORIAL_speech_city_outro_1 = "TUTORIAL_speech_city_outro_1";
	public static readonly string TUTORIAL_speech_city_outro_2 = "TUTORIAL_speech_city_outro_2";
	public static readonly string TUTORIAL_popup_city_outro = "TUTORIAL_popup_city_outro";
	public static readonly string TUTORIAL_speech_city_outro_3 = "TUTORIAL_speech_city_outro_3";
	public static readonly string TUTORIAL_speech_city_outro_4 = "TUTORIAL_speech_city_outro_4";
	/// <summary>
	/// Paris intro: speech _1, a popup, then speech _2. These are the last TUTORIAL_ keys before
	/// the numbered city prefixes begin.
	/// </summary>
	public static readonly string TUTORIAL_speech_paris_intro_1 = "TUTORIAL_speech_paris_intro_1";
	public static readonly string TUTORIAL_popup_paris_intro = "TUTORIAL_popup_paris_intro";
	public static readonly string TUTORIAL_speech_paris_intro_2 = "TUTORIAL_speech_paris_intro_2";
	/// <summary>
	/// Twenty-three keys under CITY01_, the first of the numbered city prefixes. Those run CITY01_
	/// to CITY19_, plus CITY20_ for three speech keys. The two-digit number is part of each
	/// literal, so CITY01_ and CITY1_ would be different strings. Two entries here, diner and
	/// taqueria, also end in _city01.
	/// </summary>
	public static readonly string CITY01_diner_city01 = "CITY01_diner_city01";
	public static readonly string CITY01_burger_joint = "CITY01_burger_joint";
	public static readonly string CITY01_taqueria_city01 = "CITY01_taqueria_city01";
	public static readonly string CITY01_Ice_cream_parlor = "CITY01_Ice_cream_parlor";
	/// <summary>
	/// CITY01_ lists five landmark keys and then a run of eight _trivia keys, instead of pairing
	/// each name with its trivia on the next line. After that it returns to name-then-trivia pairs
	/// for palace_of_fiine_arts, coit_tower and the_painted_ladies.
	/// </summary>
	public static readonly string CITY01_golden_gate_bridge = "CITY01_golden_gate_bridge";
	public static readonly string CITY01_chinatown_gate = "CITY01_chinatown_gate";
	public static readonly string CITY01_alcatraz = "CITY01_alcatraz";
	public static readonly string CITY01_transamerica_tower = "CITY01_transamerica_tower";
	public static readonly string CITY01_port_authority = "CITY01_port_authority";
	public static readonly string CITY01_golden_gate_bridge_trivia = "CITY01_golden_gate_bridge_trivia";
	public static readonly string CITY01_city_hall_trivia = "CITY01_city_hall_trivia";
	public static readonly string CITY01_chinatown_gate_trivia = "CITY01_chinatown_gate_trivia";
	public static readonly string CITY01_alcatraz_trivia = "CITY01_alcatraz_trivia";
	public static readonly string CITY01_pier_39_trivia = "CITY01_pier_39_trivia";
	public static readonly string CITY01_transamerica_tower_trivia = "CITY01_transamerica_tower_trivia";
	public static readonly string CITY01_port_authority_trivia = "CITY01_port_authority_trivia";
	public static readonly string CITY01_cable_car_trivia = "CITY01_cable_car_trivia";
	public static readonly string CITY01_palace_of_fiine_arts = "CITY01_palace_of_fiine_arts";
	public static readonly string CITY01_palace_of_fiine_arts_trivia = "CITY01_palace_of_fiine_arts_trivia";
	public static readonly string CITY01_coit_tower = "CITY01_coit_tower";
	public static readonly string CITY01_coit_tower_trivia = "CITY01_coit_tower_trivia";
	public static readonly string CITY01_the_painted_ladies = "CITY01_the_painted_ladies";
	public static readonly string CITY01_the_painted_ladies_trivia = "CITY01_the_painted_ladies_trivia";
	public static readonly string CITY03_next_city_teaser = "CITY03_next_city_teaser";
	/// <summary>
	/// Thirteen CITY02_ keys: six landmark names, then six _trivia keys in the same order (so each
	/// trivia key is six lines below its name), and finally CITY02_le_croissant, which has no
	/// trivia partner.
	/// </summary>
	public static readonly string CITY02_eiffel_tower = "CITY02_eiffel_tower";
	public static readonly string CITY02_arc_de_triomphe = "CITY02_arc_de_triomphe";
	public static readonly string CITY02_sacre_coeur = "CITY02_sacre_coeur";
	public static readonly string CITY02_the_louvre = "CITY02_the_louvre";
	public static readonly string CITY02_notredame = "CITY02_notredame";
	public static readonly string CITY02_gare_du_lyon = "CITY02_gare_du_lyon";
	public static readonly string CITY02_eiffel_tower_trivia = "CITY02_eiffel_tower_trivia";
	public static readonly string CITY02_arc_de_triomphe_trivia = "CITY02_arc_de_triomphe_trivia";
	public static readonly string CITY02_sacre_coeur_trivia = "CITY02_sacre_coeur_trivia";
	public static readonly string CITY02_the_louvre_trivia = "CITY02_the_louvre_trivia";
	public static readonly string CITY02_notredame_trivia = "CITY02_notredame_trivia";
	public static readonly string CITY02_gare_du_lyon_trivia = "CITY02_gare_du_lyon_trivia";
	public static readonly string CITY02_le_croissant = "CITY02_le_croissant";
	/// <summary>
	/// CITY03_ has eighteen keys: six names followed by their six _trivia keys in the same order,
	/// two keys without trivia (noodle_shop, dim_sum), then two name-then-trivia pairs
	/// (victoria_peak, nan_lian_garden), making eight trivia keys in all.
	/// </summary>
	public static readonly string CITY03_hk_z_m_bridge = "CITY03_hk_z_m_bridge";
	public static readonly string CITY03_tian_tan_statue = "CITY03_tian_tan_statue";
	public static readonly string CITY03_alley_of_stars = "CITY03_alley_of_stars";
	public static readonly string CITY03_bank_of_china = "CITY03_bank_of_china";
	public static readonly string CITY03_dragon_ship = "CITY03_dragon_ship";
	public static readonly string CITY03_repulse_bay = "CITY03_repulse_bay";
	public static readonly string CITY03_hk_z_m_bridge_trivia = "CITY03_hk_z_m_bridge_trivia";
	public static readonly string CITY03_tian_tan_statue_trivia = "CITY03_tian_tan_statue_trivia";
	public static readonly string CITY03_alley_of_stars_trivia = "CITY03_alley_of_stars_trivia";
	public static readonly string CITY03_bank_of_china_trivia = "CITY03_bank_of_china_trivia";
	public static readonly string CITY03_dragon_ship_trivia = "CITY03_dragon_ship_trivia";
	public static readonly string CITY03_repulse_bay_trivia = "CITY03_repulse_bay_trivia";
	public static readonly string CITY03_noodle_shop = "CITY03_noodle_shop";
	public static readonly string CITY03_dim_sum = "CITY03_dim_sum";
	public static readonly string CITY03_victoria_peak = "CITY03_victoria_peak";
	public static readonly string CITY03_victoria_peak_trivia = "CITY03_victoria_peak_trivia";
	public static readonly string CITY03_nan_lian_garden = "CITY03_nan_lian_garden";
	public static readonly string CITY03_nan_lian_garden_trivia = "CITY03_nan_lian_garden_trivia";
	public static readonly string CITY04_next_city_teaser = "CITY04_next_city_teaser";
	/// <summary>
	/// From CITY04_ on, each landmark key is followed at once by its _trivia key, so a trivia key
	/// is always the landmark key plus _trivia on the next line. CITY04_ has six such pairs, from
	/// rodrigo_lagoon to rio_niteroi_bridge, and ends with CITY04_juice_bar, which has no trivia
	/// partner.
	/// </summary>
	public static readonly string CITY04_rodrigo_lagoon = "CITY04_rodrigo_lagoon";
	public static readonly string CITY04_rodrigo_lagoon_trivia = "CITY04_rodrigo_lagoon_trivia";
	public static readonly string CITY04_sugar_loaf = "CITY04_sugar_loaf";
	public static readonly string CITY04_sugar_loaf_trivia = "CITY04_sugar_loaf_trivia";
	public static readonly string CITY04_christ_redeemer = "CITY04_christ_redeemer";
	public static readonly string CITY04_christ_redeemer_trivia = "CITY04_christ_redeemer_trivia";
	public static readonly string CITY04_metropolitan_cathedral = "CITY04_metropolitan_cathedral";
	public static readonly string CITY04_metropolitan_cathedral_trivia = "CITY04_metropolitan_cathedral_trivia";
	public static readonly string CITY04_maracana_stadium = "CITY04_maracana_stadium";
	public static readonly string CITY04_maracana_stadium_trivia = "CITY04_maracana_stadium_trivia";
	public static readonly string CITY04_rio_niteroi_bridge = "CITY04_rio_niteroi_bridge";
	public static readonly string CITY04_rio_niteroi_bridge_trivia = "CITY04_rio_niteroi_bridge_trivia";
	public static readonly string CITY04_juice_bar = "CITY04_juice_bar";
	public static readonly string CITY05_next_city_teaser = "CITY05_next_city_teaser";
	/// <summary>
	/// CITY05_ holds thirteen keys, from moscow_university to samowar_restaurant: six name/_trivia
	/// pairs and one unpaired key. Adding a landmark therefore means adding two fields, the name
	/// and the name plus _trivia, each with a literal equal to its name.
	/// </summary>
	public static readonly string CITY05_moscow_university = "CITY05_moscow_university";
	public static readonly string CITY05_moscow_university_trivia = "CITY05_moscow_university_trivia";
	public static readonly string CITY05_christ_the_savior_cathedral = "CITY05_christ_the_savior_cathedral";
	public static readonly string CITY05_christ_the_savior_cathedral_trivia = "CITY05_christ_the_savior_cathedral_trivia";
	public static readonly string CITY05_tv_tower = "CITY05_tv_tower";
	public static readonly string CITY05_tv_tower_trivia = "CITY05_tv_tower_trivia";
	public static readonly string CITY05_st_basils_cathedral = "CITY05_st_basils_cathedral";
	public static readonly string CITY05_st_basils_cathedral_trivia = "CITY05_st_basils_cathedral_trivia";
	public static readonly string CITY05_worker_farmer_monument = "CITY05_worker_farmer_monument";
	public static readonly string CITY05_worker_farmer_monument_trivia = "CITY05_worker_farmer_monument_trivia";
	public static readonly string CITY05_transiberian_station = "CITY05_transiberian_station";
	public static readonly string CITY05_transiberian_station_trivia = "CITY05_transiberian_station_trivia";
	public static readonly string CITY05_samowar_restaurant = "CITY05_samowar_restaurant";
	public static readonly string CITY06_next_city_teaser = "CITY06_next_city_teaser";
	/// <summary>
	/// CITY06_ again has six pairs and one unpaired key, berry_bazaar. Every block from CITY04_ to
	/// CITY14_ has the same count, six pairs plus one, thirteen keys each, so those eleven blocks
	/// hold 143 keys.
	/// </summary>
	public static readonly string CITY06_pyramids = "CITY06_pyramids";
	public static readonly string CITY06_pyramids_trivia = "CITY06_pyramids_trivia";
	public static readonly string CITY06_sphinx = "CITY06_sphinx";
	public static readonly string CITY06_sphinx_trivia = "CITY06_sphinx_trivia";
	public static readonly string CITY06_cairo_tower = "CITY06_cairo_tower";
	public static readonly string CITY06_cairo_tower_trivia = "CITY06_cairo_tower_trivia";
	public static readonly string CITY06_egyptian_museum = "CITY06_egyptian_museum";
	public static readonly string CITY06_egyptian_museum_trivia = "CITY06_egyptian_museum_trivia";
	public static readonly string CITY06_alabaster_mosque = "CITY06_alabaster_mosque";
	public static readonly string CITY06_alabaster_mosque_trivia = "CITY06_alabaster_mosque_trivia";
	public static readonly string CITY06_oasis_caravanserai = "CITY06_oasis_caravanserai";
	public static readonly string CITY06_oasis_caravanserai_trivia = "CITY06_oasis_caravanserai_trivia";
	public static readonly string CITY06_berry_bazaar = "CITY06_berry_bazaar";
	public static readonly string CITY07_next_city_teaser = "CITY07_next_city_teaser";
	/// <summary>
	/// CITY07_port and CITY09_port share everything after the prefix, and only the number keeps
	/// them apart. A key built from a city number and a stem has to zero-pad the number to two
	/// digits, as every numbered city prefix here does.
	/// </summary>
	public static readonly string CITY07_santa_maria_della_salute = "CITY07_santa_maria_della_salute";
	public static readonly string CITY07_santa_maria_della_salute_trivia = "CITY07_santa_maria_della_salute_trivia";
	public static readonly string CITY07_st_marks_tower = "CITY07_st_marks_tower";
	public static readonly string CITY07_st_marks_tower_trivia = "CITY07_st_marks_tower_trivia";
	public static readonly string CITY07_st_marks_basilica = "CITY07_st_marks_basilica";
	public static readonly string CITY07_st_marks_basilica_trivia = "CITY07_st_marks_basilica_trivia";
	public static readonly string CITY07_rialto_bridge = "CITY07_rialto_bridge";
	public static readonly string CITY07_rialto_bridge_trivia = "CITY07_rialto_bridge_trivia";
	public static readonly string CITY07_aan_rocco = "CITY07_aan_rocco";
	public static readonly string CITY07_aan_rocco_trivia = "CITY07_aan_rocco_trivia";
	public static readonly string CITY07_port = "CITY07_port";
	public static readonly string CITY07_port_trivia = "CITY07_port_trivia";
	public static readonly string CITY07_pizza_restaurant = "CITY07_pizza_restaurant";
	public static readonly string CITY08_next_city_teaser = "CITY08_next_city_teaser";
	/// <summary>
	/// Six CITY08_ pairs, ending with the bus_stop pair, then CITY08_curry_stand unpaired. CITY14_
	/// has a bus_station pair and CITY18_ a subway_stop pair, each under its own prefix.
	/// </summary>
	public static readonly string CITY08_chhatarpur_temple = "CITY08_chhatarpur_temple";
	public static readonly string CITY08_chhatarpur_temple_trivia = "CITY08_chhatarpur_temple_trivia";
	public static readonly string CITY08_lotus_temple = "CITY08_lotus_temple";
	public static readonly string CITY08_lotus_temple_trivia = "CITY08_lotus_temple_trivia";
	public static readonly string CITY08_humayuns_tomb = "CITY08_humayuns_tomb";
	public static readonly string CITY08_humayuns_tomb_trivia = "CITY08_humayuns_tomb_trivia";
	public static readonly string CITY08_red_fort = "CITY08_red_fort";
	public static readonly string CITY08_red_fort_trivia = "CITY08_red_fort_trivia";
	public static readonly string CITY08_akshardham = "CITY08_akshardham";
	public static readonly string CITY08_akshardham_trivia = "CITY08_akshardham_trivia";
	public static readonly string CITY08_bus_stop = "CITY08_bus_stop";
	public static readonly string CITY08_bus_stop_trivia = "CITY08_bus_stop_trivia";
	public static readonly string CITY08_curry_stand = "CITY08_curry_stand";
	public static readonly string CITY09_next_city_teaser = "CITY09_next_city_teaser";
	/// <summary>
	/// CITY09_ follows the six-pairs-plus-one shape, with CITY09_slushy_bar as the unpaired key.
	/// Its port pair is distinct from CITY07_port only through the prefix.
	/// </summary>
	public static readonly string CITY09_vizcaya_museum = "CITY09_vizcaya_museum";
	public static readonly string CITY09_vizcaya_museum_trivia = "CITY09_vizcaya_museum_trivia";
	public static readonly string CITY09_freedom_tower = "CITY09_freedom_tower";
	public static readonly string CITY09_freedom_tower_trivia = "CITY09_freedom_tower_trivia";
	public static readonly string CITY09_seaquarium = "CITY09_seaquarium";
	public static readonly string CITY09_seaquarium_trivia = "CITY09_seaquarium_trivia";
	public static readonly string CITY09_little_haiti = "CITY09_little_haiti";
	public static readonly string CITY09_little_haiti_trivia = "CITY09_little_haiti_trivia";
	public static readonly string CITY09_ocean_drive = "CITY09_ocean_drive";
	public static readonly string CITY09_ocean_drive_trivia = "CITY09_ocean_drive_trivia";
	public static readonly string CITY09_port = "CITY09_port";
	public static readonly string CITY09_port_trivia = "CITY09_port_trivia";
	public static readonly string CITY09_slushy_bar = "CITY09_slushy_bar";
	public static readonly string CITY10_next_city_teaser = "CITY10_next_city_teaser";
	/// <summary>
	/// CITY10_ stems contain underscores of their own (kinkaku_ji, ryoan_ji, to_ji, kiyomizu_dera).
	/// Splitting a key at its first underscore yields the CITY10 prefix, and _trivia can be removed
	/// from the end, but the remaining stem still holds underscores.
	/// </summary>
	public static readonly string CITY10_kinkaku_ji = "CITY10_kinkaku_ji";
	public static readonly string CITY10_kinkaku_ji_trivia = "CITY10_kinkaku_ji_trivia";
	public static readonly string CITY10_ryoan_ji = "CITY10_ryoan_ji";
	public static readonly string CITY10_ryoan_ji_trivia = "CITY10_ryoan_ji_trivia";
	public static readonly string CITY10_to_ji = "CITY10_to_ji";
	public static readonly string CITY10_to_ji_trivia = "CITY10_to_ji_trivia";
	public static readonly string CITY10_fushimi_inari = "CITY10_fushimi_inari";
	public static readonly string CITY10_fushimi_inari_trivia = "CITY10_fushimi_inari_trivia";
	public static readonly string CITY10_kiyomizu_dera = "CITY10_kiyomizu_dera";
	public static readonly string CITY10_kiyomizu_dera_trivia = "CITY10_kiyomizu_dera_trivia";
	public static readonly string CITY10_rickshaw = "CITY10_rickshaw";
	public static readonly string CITY10_rickshaw_trivia = "CITY10_rickshaw_trivia";
	public static readonly string CITY10_sushi_restaurant = "CITY10_sushi_restaurant";
	public static readonly string CITY11_next_city_teaser = "CITY11_next_city_teaser";
	/// <summary>
	/// Six CITY11_ pairs from statue_of_liberty to brooklyn_bridge, then
	/// CITY11_ny_pizza_restaurant. Its stem shares pizza_restaurant with CITY07_pizza_restaurant,
	/// and the two are separate fields.
	/// </summary>
	public static readonly string CITY11_statue_of_liberty = "CITY11_statue_of_liberty";
	public static readonly string CITY11_statue_of_liberty_trivia = "CITY11_statue_of_liberty_trivia";
	public static readonly string CITY11_empire_state_building = "CITY11_empire_state_building";
	public static readonly string CITY11_empire_state_building_trivia = "CITY11_empire_state_building_trivia";
	public static readonly string CITY11_grand_central = "CITY11_grand_central";
	public static readonly string CITY11_grand_central_trivia = "CITY11_grand_central_trivia";
	public static readonly string CITY11_chrysler_building = "CITY11_chrysler_building";
	public static readonly string CITY11_chrysler_building_trivia = "CITY11_chrysler_building_trivia";
	public static readonly string CITY11_united_nations = "CITY11_united_nations";
	public static readonly string CITY11_united_nations_trivia = "CITY11_united_nations_trivia";
	public static readonly string CITY11_brooklyn_bridge = "CITY11_brooklyn_bridge";
	public static readonly string CITY11_brooklyn_bridge_trivia = "CITY11_brooklyn_bridge_trivia";
	public static readonly string CITY11_ny_pizza_restaurant = "CITY11_ny_pizza_restaurant";
	public static readonly string CITY12_next_city_teaser = "CITY12_next_city_teaser";
	/// <summary>
	/// Six CITY12_ pairs and CITY12_barcelona_paella_restaurant, which repeats a city word inside
	/// the stem, as CITY01_diner_city01 does with its own number.
	/// </summary>
	public static readonly string CITY12_casa_batllo = "CITY12_casa_batllo";
	public static readonly string CITY12_casa_batllo_trivia = "CITY12_casa_batllo_trivia";
	public static readonly string CITY12_montserrat = "CITY12_montserrat";
	public static readonly string CITY12_montserrat_trivia = "CITY12_montserrat_trivia";
	public static readonly string CITY12_park_guell = "CITY12_park_guell";
	public static readonly string CITY12_park_guell_trivia = "CITY12_park_guell_trivia";
	public static readonly string CITY12_sagrada_familia = "CITY12_sagrada_familia";
	public static readonly string CITY12_sagrada_familia_trivia = "CITY12_sagrada_familia_trivia";
	public static readonly string CITY12_cascada_parc_ciutadella = "CITY12_cascada_parc_ciutadella";
	public static readonly string CITY12_cascada_parc_ciutadella_trivia = "CITY12_cascada_parc_ciutadella_trivia";
	public static readonly string CITY12_estacio_del_nord = "CITY12_estacio_del_nord";
	public static readonly string CITY12_estacio_del_nord_trivia = "CITY12_estacio_del_nord_trivia";
	public static readonly string CITY12_barcelona_paella_restaurant = "CITY12_barcelona_paella_restaurant";
	public static readonly string CITY13_next_city_teaser = "CITY13_next_city_teaser";
	/// <summary>
	/// Six CITY13_ pairs, from vancouver_maritime_museum to seaplane_flight_center, and the
	/// unpaired CITY13_maple_syrup_pancake_house.
	/// </summary>
	public static readonly string CITY13_vancouver_maritime_museum = "CITY13_vancouver_maritime_museum";
	public static readonly string CITY13_vancouver_maritime_museum_trivia = "CITY13_vancouver_maritime_museum_trivia";
	public static readonly string CITY13_vancouver_art_gallery = "CITY13_vancouver_art_gallery";
	public static readonly string CITY13_vancouver_art_gallery_trivia = "CITY13_vancouver_art_gallery_trivia";
	public static readonly string CITY13_science_world = "CITY13_science_world";
	public static readonly string CITY13_science_world_trivia = "CITY13_science_world_trivia";
	public static readonly string CITY13_vancouver_lookout = "CITY13_vancouver_lookout";
	public static readonly string CITY13_vancouver_lookout_trivia = "CITY13_vancouver_lookout_trivia";
	public static readonly string CITY13_cleveland_dam = "CITY13_cleveland_dam";
	public static readonly string CITY13_cleveland_dam_trivia = "CITY13_cleveland_dam_trivia";
	public static readonly string CITY13_seaplane_flight_center = "CITY13_seaplane_flight_center";
	public static readonly string CITY13_seaplane_flight_center_trivia = "CITY13_seaplane_flight_center_trivia";
	public static readonly string CITY13_maple_syrup_pancake_house = "CITY13_maple_syrup_pancake_house";
	public static readonly string CITY14_next_city_teaser = "CITY14_next_city_teaser";
	/// <summary>
	/// CITY14_ closes the run of thirteen-key blocks: six pairs from casa_rosada to
	/// bus_station_of_buenos_aires, plus CITY14_grill_cart.
	/// </summary>
	public static readonly string CITY14_casa_rosada = "CITY14_casa_rosada";
	public static readonly string CITY14_casa_rosada_trivia = "CITY14_casa_rosada_trivia";
	public static readonly string CITY14_obelisk = "CITY14_obelisk";
	public static readonly string CITY14_obelisk_trivia = "CITY14_obelisk_trivia";
	public static readonly string CITY14_cabildo = "CITY14_cabildo";
	public static readonly string CITY14_cabildo_trivia = "CITY14_cabildo_trivia";
	public static readonly string CITY14_congress_building = "CITY14_congress_building";
	public static readonly string CITY14_congress_building_trivia = "CITY14_congress_building_trivia";
	public static readonly string CITY14_floralis_generica = "CITY14_floralis_generica";
	public static readonly string CITY14_floralis_generica_trivia = "CITY14_floralis_generica_trivia";
	public static readonly string CITY14_bus_station_of_buenos_aires = "CITY14_bus_station_of_buenos_aires";
	public static readonly string CITY14_bus_station_of_buenos_aires_trivia = "CITY14_bus_station_of_buenos_aires_trivia";
	public static readonly string CITY14_grill_cart = "CITY14_grill_cart";
	public static readonly string CITY15_next_city_teaser = "CITY15_next_city_teaser";
	/// <summary>
	/// From CITY15_ to CITY19_ each block grows to seven pairs and one unpaired key, fifteen keys
	/// each, so those five blocks hold 75 keys. CITY15_ ends with CITY15_market_stand.
	/// </summary>
	public static readonly string CITY15_giraffe_manor = "CITY15_giraffe_manor";
	public static readonly string CITY15_giraffe_manor_trivia = "CITY15_giraffe_manor_trivia";
	public static readonly string CITY15_uhuru_monument = "CITY15_uhuru_monument";
	public static readonly string CITY15_uhuru_monument_trivia = "CITY15_uhuru_monument_trivia";
	public static readonly string CITY15_national_museum = "CITY15_national_museum";
	public static readonly string CITY15_national_museum_trivia = "CITY15_national_museum_trivia";
	public static readonly string CITY15_jamia_mosque = "CITY15_jamia_mosque";
	public static readonly string CITY15_jamia_mosque_trivia = "CITY15_jamia_mosque_trivia";
	public static readonly string CITY15_kenyatta_center = "CITY15_kenyatta_center";
	public static readonly string CITY15_kenyatta_center_trivia = "CITY15_kenyatta_center_trivia";
	public static readonly string CITY15_african_heritage_house = "CITY15_african_heritage_house";
	public static readonly string CITY15_african_heritage_house_trivia = "CITY15_african_heritage_house_trivia";
	public static readonly string CITY15_safari_tour = "CITY15_safari_tour";
	public static readonly string CITY15_safari_tour_trivia = "CITY15_safari_tour_trivia";
	public static readonly string CITY15_market_stand = "CITY15_market_stand";
	public static readonly string CITY16_next_city_teaser = "CITY16_next_city_teaser";
	/// <summary>
	/// Seven CITY16_ pairs, from the_temple_of_dawn to bangkok_ferry_station, then
	/// CITY16_floating_market.
	/// </summary>
	public static readonly string CITY16_the_temple_of_dawn = "CITY16_the_temple_of_dawn";
	public static readonly string CITY16_the_temple_of_dawn_trivia = "CITY16_the_temple_of_dawn_trivia";
	public static readonly string CITY16_grand_palace = "CITY16_grand_palace";
	public static readonly string CITY16_grand_palace_trivia = "CITY16_grand_palace_trivia";
	public static readonly string CITY16_democracy_monument = "CITY16_democracy_monument";
	public static readonly string CITY16_democracy_monument_trivia = "CITY16_democracy_monument_trivia";
	public static readonly string CITY16_golden_mount_temple = "CITY16_golden_mount_temple";
	public static readonly string CITY16_golden_mount_temple_trivia = "CITY16_golden_mount_temple_trivia";
	public static readonly string CITY16_giant_swing = "CITY16_giant_swing";
	public static readonly string CITY16_giant_swing_trivia = "CITY16_giant_swing_trivia";
	public static readonly string CITY16_golden_buddha = "CITY16_golden_buddha";
	public static readonly string CITY16_golden_buddha_trivia = "CITY16_golden_buddha_trivia";
	public static readonly string CITY16_bangkok_ferry_station = "CITY16_bangkok_ferry_station";
	public static readonly string CITY16_bangkok_ferry_station_trivia = "CITY16_bangkok_ferry_station_trivia";
	public static readonly string CITY16_floating_market = "CITY16_floating_market";
	public static readonly string CITY17_next_city_teaser = "CITY17_next_city_teaser";
	/// <summary>
	/// Seven CITY17_ pairs, from munich_cathedral to traditional_carriage, then
	/// CITY17_pretzel_booth.
	/// </summary>
	public static readonly string CITY17_munich_cathedral = "CITY17_munich_cathedral";
	public static readonly string CITY17_munich_cathedral_trivia = "CITY17_munich_cathedral_trivia";
	public static readonly string CITY17_nymphenburg_palace = "CITY17_nymphenburg_palace";
	public static readonly string CITY17_nymphenburg_palace_trivia = "CITY17_nymphenburg_palace_trivia";
	public static readonly string CITY17_new_town_hall = "CITY17_new_town_hall";
	public static readonly string CITY17_new_town_hall_trivia = "CITY17_new_town_hall_trivia";
	public static readonly string CITY17_olympic_park = "CITY17_olympic_park";
	public static readonly string CITY17_olympic_park_trivia = "CITY17_olympic_park_trivia";
	public static readonly string CITY17_angel_of_peace = "CITY17_angel_of_peace";
	public static readonly string CITY17_angel_of_peace_trivia = "CITY17_angel_of_peace_trivia";
	public static readonly string CITY17_oktoberfest = "CITY17_oktoberfest";
	public static readonly string CITY17_oktoberfest_trivia = "CITY17_oktoberfest_trivia";
	public static readonly string CITY17_traditional_carriage = "CITY17_traditional_carriage";
	public static readonly string CITY17_traditional_carriage_trivia = "CITY17_traditional_carriage_trivia";
	public static readonly string CITY17_pretzel_booth = "CITY17_pretzel_booth";
	public static readonly string CITY18_next_city_teaser = "CITY18_next_city_teaser";
	/// <summary>
	/// Seven CITY18_ pairs, from willis_tower to subway_stop, then
	/// CITY18_deep_dish_pizza_restaurant.
	/// </summary>
	public static readonly string CITY18_willis_tower = "CITY18_willis_tower";
	public static readonly string CITY18_willis_tower_trivia = "CITY18_willis_tower_trivia";
	public static readonly string CITY18_cloud_gate = "CITY18_cloud_gate";
	public static readonly string CITY18_cloud_gate_trivia = "CITY18_cloud_gate_trivia";
	public static readonly string CITY18_chicago_theatre = "CITY18_chicago_theatre";
	public static readonly string CITY18_chicago_theatre_trivia = "CITY18_chicago_theatre_trivia";
	public static readonly string CITY18_navy_pier = "CITY18_navy_pier";
	public static readonly string CITY18_navy_pier_trivia = "CITY18_navy_pier_trivia";
	public static readonly string CITY18_lincoln_park_conservatory = "CITY18_lincoln_park_conservatory";
	public static readonly string CITY18_lincoln_park_conservatory_trivia = "CITY18_lincoln_park_conservatory_trivia";
	public static readonly string CITY18_wrigley_field = "CITY18_wrigley_field";
	public static readonly string CITY18_wrigley_field_trivia = "CITY18_wrigley_field_trivia";
	public static readonly string CITY18_subway_stop = "CITY18_subway_stop";
	public static readonly string CITY18_subway_stop_trivia = "CITY18_subway_stop_trivia";
	public static readonly string CITY18_deep_dish_pizza_restaurant = "CITY18_deep_dish_pizza_restaurant";
	public static readonly string CITY19_next_city_teaser = "CITY19_next_city_teaser";
	/// <summary>
	/// Seven CITY19_ pairs, from luna_park to sydney_seaplane_terminal, then CITY19_beach_bar.
	/// </summary>
	public static readonly string CITY19_luna_park = "CITY19_luna_park";
	public static readonly string CITY19_luna_park_trivia = "CITY19_luna_park_trivia";
	public static readonly string CITY19_harbour_bridge = "CITY19_harbour_bridge";
	public static readonly string CITY19_harbour_bridge_trivia = "CITY19_harbour_bridge_trivia";
	public static readonly string CITY19_sydney_tower = "CITY19_sydney_tower";
	public static readonly string CITY19_sydney_tower_trivia = "CITY19_sydney_tower_trivia";
	public static readonly string CITY19_sydney_opera_house = "CITY19_sydney_opera_house";
	public static readonly string CITY19_sydney_opera_house_trivia = "CITY19_sydney_opera_house_trivia";
	public static readonly string CITY19_museum_of_contemporary_art = "CITY19_museum_of_contemporary_art";
	public static readonly string CITY19_museum_of_contemporary_art_trivia = "CITY19_museum_of_contemporary_art_trivia";
	public static readonly string CITY19_government_house = "CITY19_government_house";
	public static readonly string CITY19_government_house_trivia = "CITY19_government_house_trivia";
	public static readonly string CITY19_sydney_seaplane_terminal = "CITY19_sydney_seaplane_terminal";
	public static readonly string CITY19_sydney_seaplane_terminal_trivia = "CITY19_sydney_seaplane_terminal_trivia";
	public static readonly string CITY19_beach_bar = "CITY19_beach_bar";
	/// <summary>
	/// CITY19_ is the only numbered city prefix with speech_ keys: four outro keys numbered 1 to 4.
	/// CITY20_ appears only in the three intro keys that follow, numbered 1 to 3.
	/// </summary>
	public static readonly string CITY19_speech_city_outro_1 = "CITY19_speech_city_outro_1";
	public static readonly string CITY19_speech_city_outro_2 = "CITY19_speech_city_outro_2";
	public static readonly string CITY19_speech_city_outro_3 = "CITY19_speech_city_outro_3";
	public static readonly string CITY19_speech_city_outro_4 = "CITY19_speech_city_outro_4";
	public static readonly string CITY20_speech_city_intro_1 = "CITY20_speech_city_intro_1";
	public static readonly string CITY20_speech_city_intro_2 = "CITY20_speech_city_intro_2";
	public static readonly string CITY20_speech_city_intro_3 = "CITY20_speech_city_intro_3";
	/// <summary>
	/// Four GENERAL_ name keys (raccoon, pelican, bunny, beaver). GENERAL_ keys are spread over
	/// four runs: fifteen near the top, these four, GENERAL_discount_percentage among the
	/// EVENT_offer_ keys, and four GENERAL_timed_reward_label_ keys, 24 in all.
	/// </summary>
	public static readonly string GENERAL_raccoon_name = "GENERAL_raccoon_name";
	public static readonly string GENERAL_pelican_name = "GENERAL_pelican_name";
	public static readonly string GENERAL_bunny_name = "GENERAL_bunny_name";
	public static readonly string GENERAL_beaver_name = "GENERAL_beaver_name";
	/// <summary>
	/// Fifteen RATE_ME_ keys. Four begin with RATE_ME_do_you_like (base, _update, _yes, _no), and a
	/// fifth, RATE_ME_do_you_like_label_android, sits among the yes_screen keys. The rest split
	/// into five yes_screen, two thank_you_screen and three no_screen keys.
	/// </summary>
	public static readonly string RATE_ME_do_you_like = "RATE_ME_do_you_like";
	public static readonly string RATE_ME_do_you_like_update = "RATE_ME_do_you_like_update";
	public static readonly string RATE_ME_do_you_like_yes = "RATE_ME_do_you_like_yes";
	public static readonly string RATE_ME_do_you_like_no = "RATE_ME_do_you_like_no";
	public static readonly string RATE_ME_yes_screen_title = "RATE_ME_yes_screen_title";
	public static readonly string RATE_ME_yes_screen_label = "RATE_ME_yes_screen_label";
	public static readonly string RATE_ME_do_you_like_label_android = "RATE_ME_do_you_like_label_android";
	public static readonly string RATE_ME_yes_screen_rate_now = "RATE_ME_yes_screen_rate_now";
	public static readonly string RATE_ME_yes_screen_later = "RATE_ME_yes_screen_later";
	public static readonly string RATE_ME_yes_screen_no_thanks = "RATE_ME_yes_screen_no_thanks";
	public static readonly string RATE_ME_thank_you_screen_label = "RATE_ME_thank_you_screen_label";
	public static readonly string RATE_ME_thank_you_screen_ok = "RATE_ME_thank_you_screen_ok";
	public static readonly string RATE_ME_no_screen_title = "RATE_ME_no_screen_title";
	public static readonly string RATE_ME_no_screen_label = "RATE_ME_no_screen_label";
	public static readonly string RATE_ME_no_screen_feedback = "RATE_ME_no_screen_feedback";
	/// <summary>
	/// Eleven SHOP_ keys: a general header, three tab keys, coming_soon, two extended_lives keys,
	/// out_of_coins and three package_suggestion keys. A third extended_lives key is the last field
	/// of the class.
	/// </summary>
	public static readonly string SHOP_general_shop_header = "SHOP_general_shop_header";
	public static readonly string SHOP_coins_tab = "SHOP_coins_tab";
	public static readonly string SHOP_extras_tab = "SHOP_extras_tab";
	public static readonly string SHOP_boosts_tab = "SHOP_boosts_tab";
	public static readonly string SHOP_coming_soon = "SHOP_coming_soon";
	public static readonly string SHOP_extended_lives_product = "SHOP_extended_lives_product";
	public static readonly string SHOP_extended_lives_in_shop = "SHOP_extended_lives_in_shop";
	public static readonly string SHOP_out_of_coins = "SHOP_out_of_coins";
	/// <summary>
	/// The package_suggestion keys are the base, _sufficient and _insufficient. Because sufficient
	/// is contained in insufficient, a contains test for sufficient matches both suffixed keys,
	/// while an equality test tells them apart.
	/// </summary>
	public static readonly string SHOP_package_suggestion = "SHOP_package_suggestion";
	public static readonly string SHOP_package_suggestion_sufficient = "SHOP_package_suggestion_sufficient";
	public static readonly string SHOP_package_suggestion_insufficient = "SHOP_package_suggestion_insufficient";
	/// <summary>
	/// Thirty-eight NOTIFICATIONS_ keys. Four families (lives_filled, factories_full,
	/// retention_message, daily_challenge) each have bodies numbered _1 to _7, 28 keys. Eight
	/// no_emoji keys follow, and two keys without numbers start the run. A thirty-ninth
	/// NOTIFICATIONS_ key sits after the EVENT_competition_ keys.
	/// </summary>
	public static readonly string NOTIFICATIONS_factories_full_body = "NOTIFICATIONS_factories_full_body";
	public static readonly string NOTIFICATIONS_daily_challenge_ends_body = "NOTIFICATIONS_daily_challenge_ends_body";
	/// <summary>
	/// Numbering starts at 1 and every index up to 7 exists. A body chosen by a number n therefore
	/// has a field only for n from 1 to 7; n = 0 or n = 8 names no key in this class.
	/// </summary>
	public static readonly string NOTIFICATIONS_lives_filled_body_1 = "NOTIFICATIONS_lives_filled_body_1";
	public static readonly string NOTIFICATIONS_lives_filled_body_2 = "NOTIFICATIONS_lives_filled_body_2";
	public static readonly string NOTIFICATIONS_lives_filled_body_3 = "NOTIFICATIONS_lives_filled_body_3";
	public static readonly string NOTIFICATIONS_lives_filled_body_4 = "NOTIFICATIONS_lives_filled_body_4";
	public static readonly string NOTIFICATIONS_lives_filled_body_5 = "NOTIFICATIONS_lives_filled_body_5";
	public static readonly string NOTIFICATIONS_lives_filled_body_6 = "NOTIFICATIONS_lives_filled_body_6";
	public static readonly string NOTIFICATIONS_lives_filled_body_7 = "NOTIFICATIONS_lives_filled_body_7";
	public static readonly string NOTIFICATIONS_lives_filled_body_no_emoji_1 = "NOTIFICATIONS_lives_filled_body_no_emoji_1";
	public static readonly string NOTIFICATIONS_factories_full_body_1 = "NOTIFICATIONS_factories_full_body_1";
	public static readonly string NOTIFICATIONS_factories_full_body_2 = "NOTIFICATIONS_factories_full_body_2";
	public static readonly string NOTIFICATIONS_factories_full_body_3 = "NOTIFICATIONS_factories_full_body_3";
	public static readonly string NOTIFICATIONS_factories_full_body_4 = "NOTIFICATIONS_factories_full_body_4";
	public static readonly string NOTIFICATIONS_factories_full_body_5 = "NOTIFICATIONS_factories_full_body_5";
	public static readonly string NOTIFICATIONS_factories_full_body_6 = "NOTIFICATIONS_factories_full_body_6";
	public static readonly string NOTIFICATIONS_factories_full_body_7 = "NOTIFICATIONS_factories_full_body_7";
	public static readonly string NOTIFICATIONS_factories_full_body_no_emoji_1 = "NOTIFICATIONS_factories_full_body_no_emoji_1";
	/// <summary>
	/// This key adds _new after no_emoji_1, so it is a separate string from the no_emoji_1 key
	/// above it. The same _new suffix appears on TUTORIAL_speech_build_factory_1_new and
	/// CUSTOMIZATION_customization_ui_locked_new.
	/// </summary>
	public static readonly string NOTIFICATIONS_factories_full_body_no_emoji_1_new = "NOTIFICATIONS_factories_full_body_no_emoji_1_new";
	/// <summary>
	/// Seven retention_message bodies, then three no_emoji variants numbered 1 to 3. This is the
	/// only family here with more than one no_emoji key.
	/// </summary>
	public static readonly string NOTIFICATIONS_retention_message_body_1 = "NOTIFICATIONS_retention_message_body_1";
	public static readonly string NOTIFICATIONS_retention_message_body_2 = "NOTIFICATIONS_retention_message_body_2";
	public static readonly string NOTIFICATIONS_retention_message_body_3 = "NOTIFICATIONS_retention_message_body_3";
	public static readonly string NOTIFICATIONS_retention_message_body_4 = "NOTIFICATIONS_retention_message_body_4";
	public static readonly string NOTIFICATIONS_retention_message_body_5 = "NOTIFICATIONS_retention_message_body_5";
	public static readonly string NOTIFICATIONS_retention_message_body_6 = "NOTIFICATIONS_retention_message_body_6";
	public static readonly string NOTIFICATIONS_retention_message_body_7 = "NOTIFICATIONS_retention_message_body_7";
	public static readonly string NOTIFICATIONS_retention_message_body_no_emoji_1 = "NOTIFICATIONS_retention_message_body_no_emoji_1";
	public static readonly string NOTIFICATIONS_retention_message_body_no_emoji_2 = "NOTIFICATIONS_retention_message_body_no_emoji_2";
	public static readonly string NOTIFICATIONS_retention_message_body_no_emoji_3 = "NOTIFICATIONS_retention_message_body_no_emoji_3";
	/// <summary>
	/// Seven daily_challenge bodies and one no_emoji body, then a no_emoji key for
	/// daily_challenge_ends. The base NOTIFICATIONS_daily_challenge_ends_body sits near the top of
	/// this run.
	/// </summary>
	public static readonly string NOTIFICATIONS_daily_challenge_body_1 = "NOTIFICATIONS_daily_challenge_body_1";
	public static readonly string NOTIFICATIONS_daily_challenge_body_2 = "NOTIFICATIONS_daily_challenge_body_2";
	public static readonly string NOTIFICATIONS_daily_challenge_body_3 = "NOTIFICATIONS_daily_challenge_body_3";
	public static readonly string NOTIFICATIONS_daily_challenge_body_4 = "NOTIFICATIONS_daily_challenge_body_4";
	public static readonly string NOTIFICATIONS_daily_challenge_body_5 = "NOTIFICATIONS_daily_challenge_body_5";
	public static readonly string NOTIFICATIONS_daily_challenge_body_6 = "NOTIFICATIONS_daily_challenge_body_6";
	public static readonly string NOTIFICATIONS_daily_challenge_body_7 = "NOTIFICATIONS_daily_challenge_body_7";
	public static readonly string NOTIFICATIONS_daily_challenge_body_no_emoji_1 = "NOTIFICATIONS_daily_challenge_body_no_emoji_1";
	public static readonly string NOTIFICATIONS_daily_challenge_ends_body_no_emoji_1 = "NOTIFICATIONS_daily_challenge_ends_body_no_emoji_1";
	/// <summary>
	/// Six HINT_tip_general_ keys numbered 1 to 6, the only HINT_ keys in the class. Like every
	/// numbered series here they are not collected into an array, so their count is fixed only by
	/// this field list, and a seventh tip needs a new field.
	/// </summary>
	public static readonly string HINT_tip_general_1 = "HINT_tip_general_1";
	public static readonly string HINT_tip_general_2 = "HINT_tip_general_2";
	public static readonly string HINT_tip_general_3 = "HINT_tip_general_3";
	public static readonly string HINT_tip_general_4 = "HINT_tip_general_4";
	public static readonly string HINT_tip_general_5 = "HINT_tip_general_5";
	public static readonly string HINT_tip_general_6 = "HINT_tip_general_6";
	/// <summary>
	/// Twenty-three CITY_NAME_ keys in this run: nineteen numbered 01 to 19, then four unnumbered
	/// ones. Letter case varies (02_Paris but 04_RIO and 11_NEWYORK). With case-sensitive ordinal
	/// comparison, CITY_NAME_04_Rio would not equal CITY_NAME_04_RIO.
	/// </summary>
	public static readonly string CITY_NAME_01_SF = "CITY_NAME_01_SF";
	public static readonly string CITY_NAME_02_Paris = "CITY_NAME_02_Paris";
	public static readonly string CITY_NAME_03_HK = "CITY_NAME_03_HK";
	public static readonly string CITY_NAME_04_RIO = "CITY_NAME_04_RIO";
	public static readonly string CITY_NAME_05_MOSCOW = "CITY_NAME_05_MOSCOW";
	public static readonly string CITY_NAME_06_CAIRO = "CITY_NAME_06_CAIRO";
	public static readonly string CITY_NAME_07_VENICE = "CITY_NAME_07_VENICE";
	public static readonly string CITY_NAME_08_DELHI = "CITY_NAME_08_DELHI";
	public static readonly string CITY_NAME_09_MIAMI = "CITY_NAME_09_MIAMI";
	public static readonly string CITY_NAME_10_KYOTO = "CITY_NAME_10_KYOTO";
	public static readonly string CITY_NAME_11_NEWYORK = "CITY_NAME_11_NEWYORK";
	public static readonly string CITY_NAME_12_BARCELONA = "CITY_NAME_12_BARCELONA";
	public static readonly string CITY_NAME_13_VANCOUVER = "CITY_NAME_13_VANCOUVER";
	public static readonly string CITY_NAME_14_BUENOS_AIRES = "CITY_NAME_14_BUENOS_AIRES";
	public static readonly string CITY_NAME_15_NAIROBI = "CITY_NAME_15_NAIROBI";
	public static readonly string CITY_NAME_16_BANGKOK = "CITY_NAME_16_BANGKOK";
	public static readonly string CITY_NAME_17_MUNICH = "CITY_NAME_17_MUNICH";
	public static readonly string CITY_NAME_18_CHICAGO = "CITY_NAME_18_CHICAGO";
	public static readonly string CITY_NAME_19_SYDNEY = "CITY_NAME_19_SYDNEY";
	/// <summary>
	/// Four unnumbered CITY_NAME_ keys, Abandoned, Stash, Test and WIP, each with one capital
	/// letter or all capitals as written. They sit outside the 01 to 19 numbering.
	/// </summary>
	public static readonly string CITY_NAME_Abandoned = "CITY_NAME_Abandoned";
	public static readonly string CITY_NAME_Stash = "CITY_NAME_Stash";
	public static readonly string CITY_NAME_Test = "CITY_NAME_Test";
	public static readonly string CITY_NAME_WIP = "CITY_NAME_WIP";
	/// <summary>
	/// Fourteen FACEBOOK_ keys: five settings_ keys, FACEBOOK_hsl_name_me and eight login_bonus_
	/// keys. FACEBOOK_ is spread over five runs holding 43 keys in all.
	/// </summary>
	public static readonly string FACEBOOK_settings_login_button = "FACEBOOK_settings_login_button";
	public static readonly string FACEBOOK_settings_login_text = "FACEBOOK_settings_login_text";
	public static readonly string FACEBOOK_settings_connecting_button = "FACEBOOK_settings_connecting_button";
	public static readonly string FACEBOOK_settings_logout_button = "FACEBOOK_settings_logout_button";
	public static readonly string FACEBOOK_settings_hello_text = "FACEBOOK_settings_hello_text";
	public static readonly string FACEBOOK_hsl_name_me = "FACEBOOK_hsl_name_me";
	/// <summary>
	/// Eight login_bonus_ keys; four of them continue with rewards_ (header, won, message,
	/// claim_button). COFFEE_RUSH_ later has rewards_won, rewards_message and rewards_claim_button
	/// under its own prefix.
	/// </summary>
	public static readonly string FACEBOOK_login_bonus_free_coins_label = "FACEBOOK_login_bonus_free_coins_label";
	public static readonly string FACEBOOK_login_bonus_message = "FACEBOOK_login_bonus_message";
	public static readonly string FACEBOOK_login_bonus_disclaimer = "FACEBOOK_login_bonus_disclaimer";
	public static readonly string FACEBOOK_login_bonus_connect_button = "FACEBOOK_login_bonus_connect_button";
	public static readonly string FACEBOOK_login_bonus_rewards_header = "FACEBOOK_login_bonus_rewards_header";
	public static readonly string FACEBOOK_login_bonus_rewards_won = "FACEBOOK_login_bonus_rewards_won";
	public static readonly string FACEBOOK_login_bonus_rewards_message = "FACEBOOK_login_bonus_rewards_message";
	public static readonly string FACEBOOK_login_bonus_rewards_claim_button = "FACEBOOK_login_bonus_rewards_claim_button";
	/// <summary>
	/// The only ERROR_ keys: header, body and dismiss_button, all sharing the error_overlay_ infix.
	/// </summary>
	public static readonly string ERROR_error_overlay_header = "ERROR_error_overlay_header";
	public static readonly string ERROR_error_overlay_body = "ERROR_error_overlay_body";
	public static readonly string ERROR_error_overlay_dismiss_button = "ERROR_error_overlay_dismiss_button";
	/// <summary>
	/// One WORLD_HUB_ key stands alone here. Seven more follow after the WHEEL_ run, eight in all.
	/// </summary>
	public static readonly string WORLD_HUB_coming_soon_sign = "WORLD_HUB_coming_soon_sign";
	/// <summary>
	/// Two SHOP_lives_refilled keys, title and text. The longer SHOP_lives_ run further down shares
	/// the SHOP_lives_ prefix, so a prefix search for SHOP_lives_ returns these two as well.
	/// </summary>
	public static readonly string SHOP_lives_refilled_title = "SHOP_lives_refilled_title";
	public static readonly string SHOP_lives_refilled_text = "SHOP_lives_refilled_text";
	/// <summary>
	/// Twenty-four WHEEL_ keys, with a twenty-fifth, WHEEL_ingame_button_spin_wait, after the
	/// GAMEPLAY_ effect keys. Six keys share WHEEL_ingame_. WHEEL_keep_rolling is a prefix of
	/// WHEEL_keep_rolling_again, so a starts-with test on the shorter key also matches the longer
	/// one.
	/// </summary>
	public static readonly string WHEEL_name = "WHEEL_name";
	public static readonly string WHEEL_watch = "WHEEL_watch";
	public static readonly string WHEEL_crocodile_speech = "WHEEL_crocodile_speech";
	public static readonly string WHEEL_you_won = "WHEEL_you_won";
	public static readonly string WHEEL_keep_rolling = "WHEEL_keep_rolling";
	public static readonly string WHEEL_jackpot = "WHEEL_jackpot";
	public static readonly string WHEEL_keep_rolling_again = "WHEEL_keep_rolling_again";
	public static readonly string WHEEL_come_back_later = "WHEEL_come_back_later";
	public static readonly string WHEEL_crocodile_come_back = "WHEEL_crocodile_come_back";
	/// <summary>
	/// WHEEL_minutes_of_life is a prefix of WHEEL_minutes_of_life_wheel in the same way. Only exact
	/// equality distinguishes the two.
	/// </summary>
	public static readonly string WHEEL_minutes_of_life = "WHEEL_minutes_of_life";
	public static readonly string WHEEL_minutes_of_life_wheel = "WHEEL_minutes_of_life_wheel";
	public static readonly string WHEEL_ingame_button_spin = "WHEEL_ingame_button_spin";
	public static readonly string WHEEL_ingame_button_free = "WHEEL_ingame_button_free";
	public static readonly string WHEEL_ingame_name = "WHEEL_ingame_name";
	public static readonly string WHEEL_ingame_description = "WHEEL_ingame_description";
	public static readonly string WHEEL_ingame_try_again = "WHEEL_ingame_try_again";
	public static readonly string WHEEL_ingame_free_spin_timer = "WHEEL_ingame_free_spin_timer";
	public static readonly string WHEEL_jackpot_tooltip_header = "WHEEL_jackpot_tooltip_header";
	/// <summary>
	/// The lives_min/lives_h pair recurs in six places: here, EVENT_treasurehunt_reward_,
	/// EVENT_treasurehunt_popup_tooltip_rewards_, EVENT_reward_, EVENT_offer_reward_ and
	/// EVENT_survival_reward_ (where _h is listed first). Each pair is separate, so changing one
	/// literal affects no other pair.
	/// </summary>
	public static readonly string WHEEL_jackpot_tooltip_rewards_lives_min = "WHEEL_jackpot_tooltip_rewards_lives_min";
	public static readonly string WHEEL_jackpot_tooltip_rewards_lives_h = "WHEEL_jackpot_tooltip_rewards_lives_h";
	/// <summary>
	/// Three diamond keys (name, speech, spin_available). Each has a counterpart without diamond_:
	/// WHEEL_name, WHEEL_crocodile_speech and WHEEL_spin_available.
	/// </summary>
	public static readonly string WHEEL_diamond_name = "WHEEL_diamond_name";
	public static readonly string WHEEL_diamond_speech = "WHEEL_diamond_speech";
	public static readonly string WHEEL_spin_available = "WHEEL_spin_available";
	public static readonly string WHEEL_diamond_spin_available = "WHEEL_diamond_spin_available";
	/// <summary>
	/// Two header/body pairs, give_life and ask_life. Both repeat facebook after the FACEBOOK_
	/// prefix, so each literal contains the word twice in different case.
	/// </summary>
	public static readonly string FACEBOOK_facebook_give_life_message_header = "FACEBOOK_facebook_give_life_message_header";
	public static readonly string FACEBOOK_facebook_give_life_message_body = "FACEBOOK_facebook_give_life_message_body";
	public static readonly string FACEBOOK_facebook_ask_life_message_header = "FACEBOOK_facebook_ask_life_message_header";
	public static readonly string FACEBOOK_facebook_ask_life_message_body = "FACEBOOK_facebook_ask_life_message_body";
	/// <summary>
	/// Seven WORLD_HUB_ keys: two about asset loading, not_enough_storage, no_internet_connection
	/// and three downloading_content_ keys (header, text, ok).
	/// </summary>
	public static readonly string WORLD_HUB_assets_loading_in_progress = "WORLD_HUB_assets_loading_in_progress";
	public static readonly string WORLD_HUB_start_loading_assets = "WORLD_HUB_start_loading_assets";
	public static readonly string WORLD_HUB_not_enough_storage = "WORLD_HUB_not_enough_storage";
	public static readonly string WORLD_HUB_no_internet_connection = "WORLD_HUB_no_internet_connection";
	public static readonly string WORLD_HUB_downloading_content_header = "WORLD_HUB_downloading_content_header";
	public static readonly string WORLD_HUB_downloading_content_text = "WORLD_HUB_downloading_content_text";
	public static readonly string WORLD_HUB_downloading_content_ok = "WORLD_HUB_downloading_content_ok";
	/// <summary>
	/// CITY_missions_panel_header uses the plural missions. It opens a run of 82 CITY_ keys, and
	/// the 78 keys after it up to CITY_mission_completionist_reward_claim all start with the
	/// singular CITY_mission_. A prefix search for CITY_mission_ therefore misses this header and
	/// finds those 78 plus CITY_mission_beat_quests in the QUESTS_ block.
	/// </summary>
	public static readonly string CITY_missions_panel_header = "CITY_missions_panel_header";
	/// <summary>
	/// Sixteen CITY_mission_beat_ keys. CITY_mission_beat_next_level comes first. Then come five
	/// branch/tier combinations (mainbranch t2 and t3, sidebranch t1 to t3), each in three forms
	/// ending _level_coins, _level_resoruces and _level, in blocks of five.
	/// </summary>
	public static readonly string CITY_mission_beat_next_level = "CITY_mission_beat_next_level";
	public static readonly string CITY_mission_beat_mainbranch_t2_level_coins = "CITY_mission_beat_mainbranch_t2_level_coins";
	public static readonly string CITY_mission_beat_mainbranch_t3_level_coins = "CITY_mission_beat_mainbranch_t3_level_coins";
	public static readonly string CITY_mission_beat_sidebranch_t1_level_coins = "CITY_mission_beat_sidebranch_t1_level_coins";
	public static readonly string CITY_mission_beat_sidebranch_t2_level_coins = "CITY_mission_beat_sidebranch_t2_level_coins";
	public static readonly string CITY_mission_beat_sidebranch_t3_level_coins = "CITY_mission_beat_sidebranch_t3_level_coins";
	public static readonly string CITY_mission_beat_mainbranch_t2_level_resoruces = "CITY_mission_beat_mainbranch_t2_level_resoruces";
	public static readonly string CITY_mission_beat_mainbranch_t3_level_resoruces = "CITY_mission_beat_mainbranch_t3_level_resoruces";
	public static readonly string CITY_mission_beat_sidebranch_t1_level_resoruces = "CITY_mission_beat_sidebranch_t1_level_resoruces";
	public static readonly string CITY_mission_beat_sidebranch_t2_level_resoruces = "CITY_mission_beat_sidebranch_t2_level_resoruces";
	public static readonly string CITY_mission_beat_sidebranch_t3_level_resoruces = "CITY_mission_beat_sidebranch_t3_level_resoruces";
	public static readonly string CITY_mission_beat_mainbranch_t2_level = "CITY_mission_beat_mainbranch_t2_level";
	public static readonly string CITY_mission_beat_mainbranch_t3_level = "CITY_mission_beat_mainbranch_t3_level";
	public static readonly string CITY_mission_beat_sidebranch_t1_level = "CITY_mission_beat_sidebranch_t1_level";
	public static readonly string CITY_mission_beat_sidebranch_t2_level = "CITY_mission_beat_sidebranch_t2_level";
	public static readonly string CITY_mission_beat_sidebranch_t3_level = "CITY_mission_beat_sidebranch_t3_level";
	/// <summary>
	/// CITY_mission_trade, then ready/not_ready pairs for monument, roadblock, restaurant and
	/// factory, then upgrade_factory. Every key ending _not_ready also ends with _ready, so an
	/// ends-with test for _ready matches both halves of each pair.
	/// </summary>
	public static readonly string CITY_mission_trade = "CITY_mission_trade";
	public static readonly string CITY_mission_build_monument_ready = "CITY_mission_build_monument_ready";
	public static readonly string CITY_mission_build_monument_not_ready = "CITY_mission_build_monument_not_ready";
	public static readonly string CITY_mission_build_roadblock_ready = "CITY_mission_build_roadblock_ready";
	public static readonly string CITY_mission_build_roadblock_not_ready = "CITY_mission_build_roadblock_not_ready";
	public static readonly string CITY_mission_build_restaurant_ready = "CITY_mission_build_restaurant_ready";
	public static readonly string CITY_mission_build_restaurant_not_ready = "CITY_mission_build_restaurant_not_ready";
	public static readonly string CITY_mission_build_factory_ready = "CITY_mission_build_factory_ready";
	public static readonly string CITY_mission_build_factory_not_ready = "CITY_mission_build_factory_not_ready";
	public static readonly string CITY_mission_upgrade_factory = "CITY_mission_upgrade_factory";
	/// <summary>
	/// Two _v2 keys, factory_ready_v2 and upgrade_factory_v2, then collect_from_factories and its
	/// _v2. The base keys stay in place beside them.
	/// </summary>
	public static readonly string CITY_mission_build_factory_ready_v2 = "CITY_mission_build_factory_ready_v2";
	public static readonly string CITY_mission_upgrade_factory_v2 = "CITY_mission_upgrade_factory_v2";
	public static readonly string CITY_mission_collect_from_factories = "CITY_mission_collect_from_factories";
	public static readonly string CITY_mission_collect_from_factories_v2 = "CITY_mission_collect_from_factories_v2";
	/// <summary>
	/// Five single keys: two platform logins (googleplay, gamecenter), daily_challenge, adwheel and
	/// go_to_city. None of them has a _v2 or ready/not_ready partner.
	/// </summary>
	public static readonly string CITY_mission_login_googleplay = "CITY_mission_login_googleplay";
	public static readonly string CITY_mission_login_gamecenter = "CITY_mission_login_gamecenter";
	public static readonly string CITY_mission_daily_challenge = "CITY_mission_daily_challenge";
	public static readonly string CITY_mission_adwheel = "CITY_mission_adwheel";
	public static readonly string CITY_mission_go_to_city = "CITY_mission_go_to_city";
	/// <summary>
	/// Six _v2 keys give monument, roadblock and restaurant new ready/not_ready pairs. The
	/// first-generation pairs remain a few lines above.
	/// </summary>
	public static readonly string CITY_mission_build_monument_ready_v2 = "CITY_mission_build_monument_ready_v2";
	public static readonly string CITY_mission_build_monument_not_ready_v2 = "CITY_mission_build_monument_not_ready_v2";
	public static readonly string CITY_mission_build_roadblock_ready_v2 = "CITY_mission_build_roadblock_ready_v2";
	public static readonly string CITY_mission_build_roadblock_not_ready_v2 = "CITY_mission_build_roadblock_not_ready_v2";
	public static readonly string CITY_mission_build_restaurant_ready_v2 = "CITY_mission_build_restaurant_ready_v2";
	public static readonly string CITY_mission_build_restaurant_not_ready_v2 = "CITY_mission_build_restaurant_not_ready_v2";
	/// <summary>
	/// Sixteen CITY_mission_build_factory_ keys in all: the base pair, a ready_v2, three
	/// fruit-specific pairs (tomato, apple, orange), a not_ready_v3, and _v2 copies of the three
	/// fruit pairs. Each version suffix is part of the literal, so every one of these is a distinct
	/// string.
	/// </summary>
	public static readonly string CITY_mission_build_factory_ready_tomato = "CITY_mission_build_factory_ready_tomato";
	public static readonly string CITY_mission_build_factory_not_ready_tomato = "CITY_mission_build_factory_not_ready_tomato";
	public static readonly string CITY_mission_build_factory_ready_apple = "CITY_mission_build_factory_ready_apple";
	public static readonly string CITY_mission_build_factory_not_ready_apple = "CITY_mission_build_factory_not_ready_apple";
	public static readonly string CITY_mission_build_factory_ready_orange = "CITY_mission_build_factory_ready_orange";
	public static readonly string CITY_mission_build_factory_not_ready_orange = "CITY_mission_build_factory_not_ready_orange";
	public static readonly string CITY_mission_build_factory_not_ready_v3 = "CITY_mission_build_factory_not_ready_v3";
	public static readonly string CITY_mission_build_factory_ready_tomato_v2 = "CITY_mission_build_factory_ready_tomato_v2";
	public static readonly string CITY_mission_build_factory_not_ready_tomato_v2 = "CITY_mission_build_factory_not_ready_tomato_v2";
	public static readonly string CITY_mission_build_factory_ready_apple_v2 = "CITY_mission_build_factory_ready_apple_v2";
	public static readonly string CITY_mission_build_factory_not_ready_apple_v2 = "CITY_mission_build_factory_not_ready_apple_v2";
	public static readonly string CITY_mission_build_factory_ready_orange_v2 = "CITY_mission_build_factory_ready_orange_v2";
	public static readonly string CITY_mission_build_factory_not_ready_orange_v2 = "CITY_mission_build_factory_not_ready_orange_v2";
	/// <summary>
	/// Two coffeerush mission keys, reach_monument and upgrade. The COFFEE_RUSH_ prefix used later
	/// writes the same word with an underscore and in upper case, so these two fall outside it.
	/// </summary>
	public static readonly string CITY_mission_coffeerush_reach_monument = "CITY_mission_coffeerush_reach_monument";
	public static readonly string CITY_mission_coffeerush_upgrade = "CITY_mission_coffeerush_upgrade";
	/// <summary>
	/// Twenty-two CITY_mission_completionist_ keys. Seven task stems (beat_stage_1 to _3,
	/// rebuild_buildings, upgrade_factories, upgrade_factories_v2, do_trades) each appear twice:
	/// once ending _description and once after reward_. Eight further keys cover badge, rarity,
	/// reward, mastery bar and stamp, welcome_back and reward_claim.
	/// </summary>
	public static readonly string CITY_mission_completionist_badge_progress = "CITY_mission_completionist_badge_progress";
	public static readonly string CITY_mission_completionist_rarity = "CITY_mission_completionist_rarity";
	public static readonly string CITY_mission_completionist_reward = "CITY_mission_completionist_reward";
	public static readonly string CITY_mission_completionist_beat_stage_1_description = "CITY_mission_completionist_beat_stage_1_description";
	public static readonly string CITY_mission_completionist_beat_stage_2_description = "CITY_mission_completionist_beat_stage_2_description";
	public static readonly string CITY_mission_completionist_beat_stage_3_description = "CITY_mission_completionist_beat_stage_3_description";
	public static readonly string CITY_mission_completionist_rebuild_buildings_description = "CITY_mission_completionist_rebuild_buildings_description";
	public static readonly string CITY_mission_completionist_upgrade_factories_description = "CITY_mission_completionist_upgrade_factories_description";
	public static readonly string CITY_mission_completionist_upgrade_factories_description_v2 = "CITY_mission_completionist_upgrade_factories_description_v2";
	public static readonly string CITY_mission_completionist_do_trades_description = "CITY_mission_completionist_do_trades_description";
	public static readonly string CITY_mission_completionist_city_select_mastery_bar = "CITY_mission_completionist_city_select_mastery_bar";
	public static readonly string CITY_mission_completionist_city_select_mastery_stamp = "CITY_mission_completionist_city_select_mastery_stamp";
	public static readonly string CITY_mission_completionist_badge_earned = "CITY_mission_completionist_badge_earned";
	public static readonly string CITY_mission_completionist_welcome_back = "CITY_mission_completionist_welcome_back";
	public static readonly string CITY_mission_completionist_reward_beat_stage_1 = "CITY_mission_completionist_reward_beat_stage_1";
	public static readonly string CITY_mission_completionist_reward_beat_stage_2 = "CITY_mission_completionist_reward_beat_stage_2";
	public static readonly string CITY_mission_completionist_reward_beat_stage_3 = "CITY_mission_completionist_reward_beat_stage_3";
	public static readonly string CITY_mission_completionist_reward_rebuild_buildings = "CITY_mission_completionist_reward_rebuild_buildings";
	public static readonly string CITY_mission_completionist_reward_upgrade_factories = "CITY_mission_completionist_reward_upgrade_factories";
	public static readonly string CITY_mission_completionist_reward_upgrade_factories_v2 = "CITY_mission_completionist_reward_upgrade_factories_v2";
	public static readonly string CITY_mission_completionist_reward_do_trades = "CITY_mission_completionist_reward_do_trades";
	public static readonly string CITY_mission_completionist_reward_claim = "CITY_mission_completionist_reward_claim";
	/// <summary>
	/// Three CITY_split_ keys. The middle one is spelled ctiy as it stands, so it can be found only
	/// by that exact text.
	/// </summary>
	public static readonly string CITY_split_city_tutorial_1 = "CITY_split_city_tutorial_1";
	public static readonly string CITY_split_ctiy_tutorial_2 = "CITY_split_ctiy_tutorial_2";
	public static readonly string CITY_split_city_end_content = "CITY_split_city_end_content";
	/// <summary>
	/// Twenty-one FACEBOOK_ keys: inbox_title, auto_mfs_title, nine friendselector_ keys and ten
	/// inbox_ keys. UI_inbox_button_news follows as the only UI_inbox_ key, then two more
	/// FACEBOOK_inbox_ keys.
	/// </summary>
	public static readonly string FACEBOOK_inbox_title = "FACEBOOK_inbox_title";
	public static readonly string FACEBOOK_auto_mfs_title = "FACEBOOK_auto_mfs_title";
	public static readonly string FACEBOOK_friendselector_title = "FACEBOOK_friendselector_title";
	public static readonly string FACEBOOK_friendselector_send_tab = "FACEBOOK_friendselector_send_tab";
	public static readonly string FACEBOOK_friendselector_ask_tab = "FACEBOOK_friendselector_ask_tab";
	public static readonly string FACEBOOK_friendselector_send_button = "FACEBOOK_friendselector_send_button";
	public static readonly string FACEBOOK_friendselector_ask_button = "FACEBOOK_friendselector_ask_button";
	public static readonly string FACEBOOK_friendselector_select_all = "FACEBOOK_friendselector_select_all";
	public static readonly string FACEBOOK_friendselector_description = "FACEBOOK_friendselector_description";
	public static readonly string FACEBOOK_friendselector_invite_friends_message = "FACEBOOK_friendselector_invite_friends_message";
	public static readonly string FACEBOOK_friendselector_invite_friends_button = "FACEBOOK_friendselector_invite_friends_button";
	public static readonly string FACEBOOK_inbox_accept_all = "FACEBOOK_inbox_accept_all";
	public static readonly string FACEBOOK_inbox_asked_text = "FACEBOOK_inbox_asked_text";
	public static readonly string FACEBOOK_inbox_sent_text = "FACEBOOK_inbox_sent_text";
	public static readonly string FACEBOOK_inbox_add_friends = "FACEBOOK_inbox_add_friends";
	public static readonly string FACEBOOK_inbox_lives_are_full = "FACEBOOK_inbox_lives_are_full";
	public static readonly string FACEBOOK_inbox_empty = "FACEBOOK_inbox_empty";
	public static readonly string FACEBOOK_inbox_accept = "FACEBOOK_inbox_accept";
	public static readonly string FACEBOOK_inbox_send = "FACEBOOK_inbox_send";
	public static readonly string FACEBOOK_inbox_bottom_send = "FACEBOOK_inbox_bottom_send";
	public static readonly string FACEBOOK_inbox_bottom_ask = "FACEBOOK_inbox_bottom_ask";
	/// <summary>
	/// This key carries UI_ while its neighbours carry FACEBOOK_inbox_. The class holds 28 UI_ keys
	/// in all: this one, two UI_reward_button_ keys, seventeen UI_timelock_ keys and eight
	/// UI_areyousure_ keys.
	/// </summary>
	public static readonly string UI_inbox_button_news = "UI_inbox_button_news";
	public static readonly string FACEBOOK_inbox_button_facebook_login = "FACEBOOK_inbox_button_facebook_login";
	public static readonly string FACEBOOK_inbox_facebook_login_description = "FACEBOOK_inbox_facebook_login_description";
	/// <summary>
	/// Fifteen SHOP_lives_ keys: title, three status values (full, missing, outoflives), friends
	/// and video buttons, refill_timer, two status _message keys, two extender keys, three
	/// friends_facebook_ keys and video_message_comeback. SHOP_lives_friends_ is a prefix of four
	/// of them.
	/// </summary>
	public static readonly string SHOP_lives_title = "SHOP_lives_title";
	public static readonly string SHOP_lives_status_full = "SHOP_lives_status_full";
	public static readonly string SHOP_lives_status_missing = "SHOP_lives_status_missing";
	public static readonly string SHOP_lives_status_outoflives = "SHOP_lives_status_outoflives";
	public static readonly string SHOP_lives_friends_button = "SHOP_lives_friends_button";
	public static readonly string SHOP_lives_video_button = "SHOP_lives_video_button";
	public static readonly string SHOP_lives_refill_timer = "SHOP_lives_refill_timer";
	public static readonly string SHOP_lives_status_full_message = "SHOP_lives_status_full_message";
	public static readonly string SHOP_lives_status_missing_message = "SHOP_lives_status_missing_message";
	public static readonly string SHOP_lives_extender_product = "SHOP_lives_extender_product";
	public static readonly string SHOP_lives_extender_description = "SHOP_lives_extender_description";
	public static readonly string SHOP_lives_friends_facebook_connect = "SHOP_lives_friends_facebook_connect";
	public static readonly string SHOP_lives_friends_facebook_connecting = "SHOP_lives_friends_facebook_connecting";
	public static readonly string SHOP_lives_friends_facebook_information = "SHOP_lives_friends_facebook_information";
	public static readonly string SHOP_lives_video_message_comeback = "SHOP_lives_video_message_comeback";
	/// <summary>
	/// Nine effect keys: combo_effect_1 to _4, big_drop_effect_1 to _4, and bounce_effect_1 alone.
	/// An index of 2 or more for bounce names no field here.
	/// </summary>
	public static readonly string GAMEPLAY_combo_effect_1 = "GAMEPLAY_combo_effect_1";
	public static readonly string GAMEPLAY_combo_effect_2 = "GAMEPLAY_combo_effect_2";
	public static readonly string GAMEPLAY_combo_effect_3 = "GAMEPLAY_combo_effect_3";
	public static readonly string GAMEPLAY_combo_effect_4 = "GAMEPLAY_combo_effect_4";
	public static readonly string GAMEPLAY_big_drop_effect_1 = "GAMEPLAY_big_drop_effect_1";
	public static readonly string GAMEPLAY_big_drop_effect_2 = "GAMEPLAY_big_drop_effect_2";
	public static readonly string GAMEPLAY_big_drop_effect_3 = "GAMEPLAY_big_drop_effect_3";
	public static readonly string GAMEPLAY_big_drop_effect_4 = "GAMEPLAY_big_drop_effect_4";
	public static readonly string GAMEPLAY_bounce_effect_1 = "GAMEPLAY_bounce_effect_1";
	/// <summary>
	/// This WHEEL_ key stands apart from the WHEEL_ run. WHEEL_ingame_button_spin is a prefix of
	/// it, so a starts-with test on that key matches both.
	/// </summary>
	public static readonly string WHEEL_ingame_button_spin_wait = "WHEEL_ingame_button_spin_wait";
	/// <summary>
	/// Eight GIFT_LINK_ keys, including four error messages numbered 1 to 4. GIFT_LINK_OK ends in
	/// upper-case OK, unlike the lower-case _ok endings used elsewhere, and the two forms are
	/// different strings.
	/// </summary>
	public static readonly string GIFT_LINK_title_message = "GIFT_LINK_title_message";
	public static readonly string GIFT_LINK_claim_button = "GIFT_LINK_claim_button";
	public static readonly string GIFT_LINK_error_message_1 = "GIFT_LINK_error_message_1";
	public static readonly string GIFT_LINK_error_message_2 = "GIFT_LINK_error_message_2";
	public static readonly string GIFT_LINK_error_message_3 = "GIFT_LINK_error_message_3";
	public static readonly string GIFT_LINK_error_message_4 = "GIFT_LINK_error_message_4";
	public static readonly string GIFT_LINK_minutes_counter = "GIFT_LINK_minutes_counter";
	public static readonly string GIFT_LINK_OK = "GIFT_LINK_OK";
	/// <summary>
	/// Seven GAMEPLAY_ keys: video_ad_dialogue_rewards and six further objective_dialog_ keys.
	/// watch_ad is a prefix of watch_ad_tutorial.
	/// </summary>
	public static readonly string GAMEPLAY_video_ad_dialogue_rewards = "GAMEPLAY_video_ad_dialogue_rewards";
	public static readonly string GAMEPLAY_objective_dialog_need_instant_help = "GAMEPLAY_objective_dialog_need_instant_help";
	public static readonly string GAMEPLAY_objective_dialog_ok = "GAMEPLAY_objective_dialog_ok";
	public static readonly string GAMEPLAY_objective_dialog_no_thanks = "GAMEPLAY_objective_dialog_no_thanks";
	public static readonly string GAMEPLAY_objective_dialog_watch_ad = "GAMEPLAY_objective_dialog_watch_ad";
	public static readonly string GAMEPLAY_objective_dialog_watch_ad_tutorial = "GAMEPLAY_objective_dialog_watch_ad_tutorial";
	public static readonly string GAMEPLAY_objective_dialog_video_message_comeback = "GAMEPLAY_objective_dialog_video_message_comeback";
	/// <summary>
	/// Four boost tutorial keys: three speech keys (use, its reminder, purchase) and a free_label
	/// without the speech_ infix.
	/// </summary>
	public static readonly string TUTORIAL_speech_boost_use_tutorial = "TUTORIAL_speech_boost_use_tutorial";
	public static readonly string TUTORIAL_speech_boost_use_tutorial_reminder = "TUTORIAL_speech_boost_use_tutorial_reminder";
	public static readonly string TUTORIAL_speech_boost_purchase_tutorial = "TUTORIAL_speech_boost_purchase_tutorial";
	public static readonly string TUTORIAL_boost_shop_tutorial_free_label = "TUTORIAL_boost_shop_tutorial_free_label";
	/// <summary>
	/// This key begins with TUTORIAL_, while the next two keys with the same
	/// treasurehunt_citymap_button_preview_ stem begin with EVENT_. A prefix search for that stem
	/// must cover both prefixes.
	/// </summary>
	public static readonly string TUTORIAL_treasurehunt_citymap_button_preview_startsin = "TUTORIAL_treasurehunt_citymap_button_preview_startsin";
	public static readonly string EVENT_treasurehunt_citymap_button_preview_timeleft = "EVENT_treasurehunt_citymap_button_preview_timeleft";
	public static readonly string EVENT_treasurehunt_citymap_button_preview_days = "EVENT_treasurehunt_citymap_button_preview_days";
	/// <summary>
	/// One of six EVENT_mission_beat_ keys: this one, one for survival and four for the
	/// competition. The CITY_mission_beat_ keys are a separate family under another prefix.
	/// </summary>
	public static readonly string EVENT_mission_beat_treasurehunt = "EVENT_mission_beat_treasurehunt";
	/// <summary>
	/// Six EVENT_treasurehunt_4thjuly_popup_ keys: header, button_play, button_back, countdown,
	/// description and description_event_done. Four of the endings return in the generic
	/// EVENT_treasurehunt_popup_ keys further down.
	/// </summary>
	public static readonly string EVENT_treasurehunt_4thjuly_popup_header = "EVENT_treasurehunt_4thjuly_popup_header";
	public static readonly string EVENT_treasurehunt_4thjuly_popup_button_play = "EVENT_treasurehunt_4thjuly_popup_button_play";
	public static readonly string EVENT_treasurehunt_4thjuly_popup_button_back = "EVENT_treasurehunt_4thjuly_popup_button_back";
	public static readonly string EVENT_treasurehunt_4thjuly_popup_countdown = "EVENT_treasurehunt_4thjuly_popup_countdown";
	public static readonly string EVENT_treasurehunt_4thjuly_popup_description = "EVENT_treasurehunt_4thjuly_popup_description";
	public static readonly string EVENT_treasurehunt_4thjuly_popup_description_event_done = "EVENT_treasurehunt_4thjuly_popup_description_event_done";
	public static readonly string EVENT_treasurehunt_popup_tooltip_rewards = "EVENT_treasurehunt_popup_tooltip_rewards";
	/// <summary>
	/// One of three pause-dialog headers, alongside GAMEPLAY_pause_dialog_header and
	/// EVENT_survival_pause_dialog_header.
	/// </summary>
	public static readonly string EVENT_treasurehunt_pause_dialog_header = "EVENT_treasurehunt_pause_dialog_header";
	/// <summary>
	/// Five treasurehunt reward keys: header, won, description, description_last and button. The
	/// survival reward keys use youwon as one word and QUESTS_ uses you_won, so these endings
	/// differ from area to area.
	/// </summary>
	public static readonly string EVENT_treasurehunt_reward_header = "EVENT_treasurehunt_reward_header";
	public static readonly string EVENT_treasurehunt_reward_won = "EVENT_treasurehunt_reward_won";
	public static readonly string EVENT_treasurehunt_reward_description = "EVENT_treasurehunt_reward_description";
	public static readonly string EVENT_treasurehunt_reward_description_last = "EVENT_treasurehunt_reward_description_last";
	public static readonly string EVENT_treasurehunt_reward_button = "EVENT_treasurehunt_reward_button";
	/// <summary>
	/// One of three finish_celebration keys, the others being
	/// EVENT_treasurehunt_popup_finish_celebration and EVENT_survival_popup_finish_celebration.
	/// </summary>
	public static readonly string EVENT_treasurehunt_4thjuly_popup_finish_celebration = "EVENT_treasurehunt_4thjuly_popup_finish_celebration";
	/// <summary>
	/// Four 4thjuly preview keys (header, time, description, button) and four done keys (header,
	/// banner, description1, description2). The generic EVENT_treasurehunt_done_ keys later have
	/// the same last three endings but no header.
	/// </summary>
	public static readonly string EVENT_treasurehunt_4thjuly_preview_header = "EVENT_treasurehunt_4thjuly_preview_header";
	public static readonly string EVENT_treasurehunt_4thjuly_preview_time = "EVENT_treasurehunt_4thjuly_preview_time";
	public static readonly string EVENT_treasurehunt_4thjuly_preview_description = "EVENT_treasurehunt_4thjuly_preview_description";
	public static readonly string EVENT_treasurehunt_4thjuly_preview_button = "EVENT_treasurehunt_4thjuly_preview_button";
	public static readonly string EVENT_treasurehunt_4thjuly_done_header = "EVENT_treasurehunt_4thjuly_done_header";
	public static readonly string EVENT_treasurehunt_4thjuly_done_banner = "EVENT_treasurehunt_4thjuly_done_banner";
	public static readonly string EVENT_treasurehunt_4thjuly_done_description1 = "EVENT_treasurehunt_4thjuly_done_description1";
	public static readonly string EVENT_treasurehunt_4thjuly_done_description2 = "EVENT_treasurehunt_4thjuly_done_description2";
	/// <summary>
	/// Nine EVENT_small_event_ keys: four video ones, preview_show_me, three lives ones and a
	/// shared timer.
	/// </summary>
	public static readonly string EVENT_small_event_video_bunny_text = "EVENT_small_event_video_bunny_text";
	public static readonly string EVENT_small_event_video_double_reward = "EVENT_small_event_video_double_reward";
	public static readonly string EVENT_small_event_video_event_description = "EVENT_small_event_video_event_description";
	public static readonly string EVENT_small_event_video_preview_title = "EVENT_small_event_video_preview_title";
	public static readonly string EVENT_small_event_preview_show_me = "EVENT_small_event_preview_show_me";
	public static readonly string EVENT_small_event_lives_event_description = "EVENT_small_event_lives_event_description";
	public static readonly string EVENT_small_event_lives_preview_title = "EVENT_small_event_lives_preview_title";
	public static readonly string EVENT_small_event_lives_banner = "EVENT_small_event_lives_banner";
	public static readonly string EVENT_small_event_timer = "EVENT_small_event_timer";
	/// <summary>
	/// Two EVENT_info_dialog_ keys, timer and showme. showme is written as one word here, while
	/// several other keys write show_me.
	/// </summary>
	public static readonly string EVENT_info_dialog_timer = "EVENT_info_dialog_timer";
	public static readonly string EVENT_info_dialog_showme = "EVENT_info_dialog_showme";
	/// <summary>
	/// Forty-four CUSTOMIZATION_hat_ keys, one per stem. Six stems (pirate_hat, wizard_hat,
	/// fruit_hat, top_hat, cowboy_hat, fancy_cowboy_hat) contain hat again, so those literals hold
	/// the word twice. cowboy_hat is a suffix of fancy_cowboy_hat.
	/// </summary>
	public static readonly string CUSTOMIZATION_hat_flamingo = "CUSTOMIZATION_hat_flamingo";
	public static readonly string CUSTOMIZATION_hat_rice_farmer = "CUSTOMIZATION_hat_rice_farmer";
	public static readonly string CUSTOMIZATION_hat_explorer = "CUSTOMIZATION_hat_explorer";
	public static readonly string CUSTOMIZATION_hat_lumberjack = "CUSTOMIZATION_hat_lumberjack";
	public static readonly string CUSTOMIZATION_hat_rico_san = "CUSTOMIZATION_hat_rico_san";
	public static readonly string CUSTOMIZATION_hat_nemes = "CUSTOMIZATION_hat_nemes";
	public static readonly string CUSTOMIZATION_hat_miami_beach = "CUSTOMIZATION_hat_miami_beach";
	public static readonly string CUSTOMIZATION_hat_koala = "CUSTOMIZATION_hat_koala";
	public static readonly string CUSTOMIZATION_hat_mountie = "CUSTOMIZATION_hat_mountie";
	public static readonly string CUSTOMIZATION_hat_afro = "CUSTOMIZATION_hat_afro";
	public static readonly string CUSTOMIZATION_hat_mohawk = "CUSTOMIZATION_hat_mohawk";
	public static readonly string CUSTOMIZATION_hat_paper_bag = "CUSTOMIZATION_hat_paper_bag";
	public static readonly string CUSTOMIZATION_hat_pirate_hat = "CUSTOMIZATION_hat_pirate_hat";
	public static readonly string CUSTOMIZATION_hat_melon = "CUSTOMIZATION_hat_melon";
	public static readonly string CUSTOMIZATION_hat_cooking_pot = "CUSTOMIZATION_hat_cooking_pot";
	public static readonly string CUSTOMIZATION_hat_sombrero = "CUSTOMIZATION_hat_sombrero";
	public static readonly string CUSTOMIZATION_hat_wizard_hat = "CUSTOMIZATION_hat_wizard_hat";
	public static readonly string CUSTOMIZATION_hat_fruit_hat = "CUSTOMIZATION_hat_fruit_hat";
	public static readonly string CUSTOMIZATION_hat_crown = "CUSTOMIZATION_hat_crown";
	public static readonly string CUSTOMIZATION_hat_diving_helmet = "CUSTOMIZATION_hat_diving_helmet";
	public static readonly string CUSTOMIZATION_hat_long_hair = "CUSTOMIZATION_hat_long_hair";
	public static readonly string CUSTOMIZATION_hat_cat_ears = "CUSTOMIZATION_hat_cat_ears";
	public static readonly string CUSTOMIZATION_hat_event_uncle_sam = "CUSTOMIZATION_hat_event_uncle_sam";
	public static readonly string CUSTOMIZATION_hat_beret = "CUSTOMIZATION_hat_beret";
	public static readonly string CUSTOMIZATION_hat_fez = "CUSTOMIZATION_hat_fez";
	public static readonly string CUSTOMIZATION_hat_top_hat = "CUSTOMIZATION_hat_top_hat";
	public static readonly string CUSTOMIZATION_hat_sunglasses = "CUSTOMIZATION_hat_sunglasses";
	public static readonly string CUSTOMIZATION_hat_cowboy_hat = "CUSTOMIZATION_hat_cowboy_hat";
	public static readonly string CUSTOMIZATION_hat_fancy_cowboy_hat = "CUSTOMIZATION_hat_fancy_cowboy_hat";
	public static readonly string CUSTOMIZATION_hat_diving_mask = "CUSTOMIZATION_hat_diving_mask";
	public static readonly string CUSTOMIZATION_hat_cap_with_cans = "CUSTOMIZATION_hat_cap_with_cans";
	public static readonly string CUSTOMIZATION_hat_graduation_cap = "CUSTOMIZATION_hat_graduation_cap";
	public static readonly string CUSTOMIZATION_hat_flower_crown = "CUSTOMIZATION_hat_flower_crown";
	public static readonly string CUSTOMIZATION_hat_viking_helmet = "CUSTOMIZATION_hat_viking_helmet";
	public static readonly string CUSTOMIZATION_hat_pumpkin = "CUSTOMIZATION_hat_pumpkin";
	public static readonly string CUSTOMIZATION_hat_arrow = "CUSTOMIZATION_hat_arrow";
	public static readonly string CUSTOMIZATION_hat_pilgrims = "CUSTOMIZATION_hat_pilgrims";
	public static readonly string CUSTOMIZATION_hat_thanksgiving = "CUSTOMIZATION_hat_thanksgiving";
	public static readonly string CUSTOMIZATION_hat_santa = "CUSTOMIZATION_hat_santa";
	public static readonly string CUSTOMIZATION_hat_newyear2018 = "CUSTOMIZATION_hat_newyear2018";
	public static readonly string CUSTOMIZATION_hat_valentines = "CUSTOMIZATION_hat_valentines";
	public static readonly string CUSTOMIZATION_hat_easter = "CUSTOMIZATION_hat_easter";
	public static readonly string CUSTOMIZATION_hat_birthday = "CUSTOMIZATION_hat_birthday";
	public static readonly string CUSTOMIZATION_hat_frankenstein = "CUSTOMIZATION_hat_frankenstein";
	/// <summary>
	/// Twenty CUSTOMIZATION_ keys for the customization screens. Two of them,
	/// customzation_tutorial_UI and customzation_tutorial_equip, have the middle word as written
	/// here, so a prefix search for CUSTOMIZATION_customization_ finds eighteen of the twenty.
	/// </summary>
	public static readonly string CUSTOMIZATION_customization_unlock_title = "CUSTOMIZATION_customization_unlock_title";
	public static readonly string CUSTOMIZATION_customization_tutorial_map = "CUSTOMIZATION_customization_tutorial_map";
	public static readonly string CUSTOMIZATION_customzation_tutorial_UI = "CUSTOMIZATION_customzation_tutorial_UI";
	public static readonly string CUSTOMIZATION_customzation_tutorial_equip = "CUSTOMIZATION_customzation_tutorial_equip";
	public static readonly string CUSTOMIZATION_customization_ui_special_tab = "CUSTOMIZATION_customization_ui_special_tab";
	public static readonly string CUSTOMIZATION_customization_ui_all_tab = "CUSTOMIZATION_customization_ui_all_tab";
	public static readonly string CUSTOMIZATION_customization_ui_owned_tab = "CUSTOMIZATION_customization_ui_owned_tab";
	public static readonly string CUSTOMIZATION_customization_ui_equip = "CUSTOMIZATION_customization_ui_equip";
	public static readonly string CUSTOMIZATION_customization_ui_locked = "CUSTOMIZATION_customization_ui_locked";
	public static readonly string CUSTOMIZATION_customization_ui_locked_new = "CUSTOMIZATION_customization_ui_locked_new";
	public static readonly string CUSTOMIZATION_customization_ui_claim = "CUSTOMIZATION_customization_ui_claim";
	public static readonly string CUSTOMIZATION_customization_ui_showme = "CUSTOMIZATION_customization_ui_showme";
	/// <summary>
	/// The locked keys come in five forms: ui_locked, ui_locked_new, ui_locked_4july,
	/// ui_locked_item_event and ui_locked_item. ui_locked is a prefix of all of them, and
	/// ui_locked_item of two.
	/// </summary>
	public static readonly string CUSTOMIZATION_customization_ui_locked_4july = "CUSTOMIZATION_customization_ui_locked_4july";
	public static readonly string CUSTOMIZATION_customization_ui_locked_item_event = "CUSTOMIZATION_customization_ui_locked_item_event";
	public static readonly string CUSTOMIZATION_customization_ui_locked_item = "CUSTOMIZATION_customization_ui_locked_item";
	public static readonly string CUSTOMIZATION_customization_shot_title = "CUSTOMIZATION_customization_shot_title";
	public static readonly string CUSTOMIZATION_customization_ui_uneqip = "CUSTOMIZATION_customization_ui_uneqip";
	public static readonly string CUSTOMIZATION_customization_photo = "CUSTOMIZATION_customization_photo";
	public static readonly string CUSTOMIZATION_customization_share = "CUSTOMIZATION_customization_share";
	public static readonly string CUSTOMIZATION_customization_default_share_message = "CUSTOMIZATION_customization_default_share_message";
	/// <summary>
	/// Two pairs of treasurehunt lives keys, reward_ and popup_tooltip_rewards_, each with _min and
	/// _h endings.
	/// </summary>
	public static readonly string EVENT_treasurehunt_reward_lives_min = "EVENT_treasurehunt_reward_lives_min";
	public static readonly string EVENT_treasurehunt_reward_lives_h = "EVENT_treasurehunt_reward_lives_h";
	public static readonly string EVENT_treasurehunt_popup_tooltip_rewards_lives_min = "EVENT_treasurehunt_popup_tooltip_rewards_lives_min";
	public static readonly string EVENT_treasurehunt_popup_tooltip_rewards_lives_h = "EVENT_treasurehunt_popup_tooltip_rewards_lives_h";
	/// <summary>
	/// A popup and a speech key for pixies, the only keys with that stem.
	/// </summary>
	public static readonly string TUTORIAL_popup_pixies = "TUTORIAL_popup_pixies";
	public static readonly string TUTORIAL_speech_pixies = "TUTORIAL_speech_pixies";
	/// <summary>
	/// The generic countdown, button_back, description and description_event_done keys mirror four
	/// EVENT_treasurehunt_4thjuly_popup_ keys with the same endings. Both sets exist side by side.
	/// </summary>
	public static readonly string EVENT_treasurehunt_popup_countdown = "EVENT_treasurehunt_popup_countdown";
	public static readonly string EVENT_treasurehunt_popup_button_back = "EVENT_treasurehunt_popup_button_back";
	public static readonly string EVENT_treasurehunt_popup_description = "EVENT_treasurehunt_popup_description";
	public static readonly string EVENT_treasurehunt_popup_description_event_done = "EVENT_treasurehunt_popup_description_event_done";
	/// <summary>
	/// EVENT_preview_time and EVENT_preview_button have counterparts under
	/// EVENT_treasurehunt_4thjuly_preview_ and EVENT_survival_preview_, with the same two endings.
	/// </summary>
	public static readonly string EVENT_preview_time = "EVENT_preview_time";
	public static readonly string EVENT_preview_button = "EVENT_preview_button";
	public static readonly string EVENT_treasurehunt_start_button = "EVENT_treasurehunt_start_button";
	public static readonly string EVENT_treasurehunt_end_button = "EVENT_treasurehunt_end_button";
	/// <summary>
	/// Two UI_reward_button_ keys, open and claim.
	/// </summary>
	public static readonly string UI_reward_button_open = "UI_reward_button_open";
	public static readonly string UI_reward_button_claim = "UI_reward_button_claim";
	/// <summary>
	/// wildwest, pirates, medieval and xmas each get seven keys in the same order: start_header,
	/// start_description, end_header, end_description, preview_header, preview_description,
	/// popup_header.
	/// </summary>
	public static readonly string EVENT_treasurehunt_wildwest_start_header = "EVENT_treasurehunt_wildwest_start_header";
	public static readonly string EVENT_treasurehunt_wildwest_start_description = "EVENT_treasurehunt_wildwest_start_description";
	public static readonly string EVENT_treasurehunt_wildwest_end_header = "EVENT_treasurehunt_wildwest_end_header";
	public static readonly string EVENT_treasurehunt_wildwest_end_description = "EVENT_treasurehunt_wildwest_end_description";
	public static readonly string EVENT_treasurehunt_wildwest_preview_header = "EVENT_treasurehunt_wildwest_preview_header";
	public static readonly string EVENT_treasurehunt_wildwest_preview_description = "EVENT_treasurehunt_wildwest_preview_description";
	public static readonly string EVENT_treasurehunt_wildwest_popup_header = "EVENT_treasurehunt_wildwest_popup_header";
	public static readonly string EVENT_treasurehunt_pirates_start_header = "EVENT_treasurehunt_pirates_start_header";
	public static readonly string EVENT_treasurehunt_pirates_start_description = "EVENT_treasurehunt_pirates_start_description";
	public static readonly string EVENT_treasurehunt_pirates_end_header = "EVENT_treasurehunt_pirates_end_header";
	public static readonly string EVENT_treasurehunt_pirates_end_description = "EVENT_treasurehunt_pirates_end_description";
	public static readonly string EVENT_treasurehunt_pirates_preview_header = "EVENT_treasurehunt_pirates_preview_header";
	public static readonly string EVENT_treasurehunt_pirates_preview_description = "EVENT_treasurehunt_pirates_preview_description";
	public static readonly string EVENT_treasurehunt_pirates_popup_header = "EVENT_treasurehunt_pirates_popup_header";
	public static readonly string EVENT_treasurehunt_medieval_start_header = "EVENT_treasurehunt_medieval_start_header";
	public static readonly string EVENT_treasurehunt_medieval_start_description = "EVENT_treasurehunt_medieval_start_description";
	public static readonly string EVENT_treasurehunt_medieval_end_header = "EVENT_treasurehunt_medieval_end_header";
	public static readonly string EVENT_treasurehunt_medieval_end_description = "EVENT_treasurehunt_medieval_end_description";
	public static readonly string EVENT_treasurehunt_medieval_preview_header = "EVENT_treasurehunt_medieval_preview_header";
	public static readonly string EVENT_treasurehunt_medieval_preview_description = "EVENT_treasurehunt_medieval_preview_description";
	public static readonly string EVENT_treasurehunt_medieval_popup_header = "EVENT_treasurehunt_medieval_popup_header";
	/// <summary>
	/// thanksgiving, temple, valentines and easter, and greek further down, each have only three
	/// keys: preview_header, preview_description and popup_header. greek lists them in a different
	/// order, which changes nothing.
	/// </summary>
	public static readonly string EVENT_treasurehunt_thanksgiving_preview_header = "EVENT_treasurehunt_thanksgiving_preview_header";
	public static readonly string EVENT_treasurehunt_thanksgiving_preview_description = "EVENT_treasurehunt_thanksgiving_preview_description";
	public static readonly string EVENT_treasurehunt_thanksgiving_popup_header = "EVENT_treasurehunt_thanksgiving_popup_header";
	public static readonly string EVENT_treasurehunt_xmas_start_header = "EVENT_treasurehunt_xmas_start_header";
	public static readonly string EVENT_treasurehunt_xmas_start_description = "EVENT_treasurehunt_xmas_start_description";
	public static readonly string EVENT_treasurehunt_xmas_end_header = "EVENT_treasurehunt_xmas_end_header";
	public static readonly string EVENT_treasurehunt_xmas_end_description = "EVENT_treasurehunt_xmas_end_description";
	public static readonly string EVENT_treasurehunt_xmas_preview_header = "EVENT_treasurehunt_xmas_preview_header";
	public static readonly string EVENT_treasurehunt_xmas_preview_description = "EVENT_treasurehunt_xmas_preview_description";
	public static readonly string EVENT_treasurehunt_xmas_popup_header = "EVENT_treasurehunt_xmas_popup_header";
	public static readonly string EVENT_treasurehunt_popup_finish_celebration = "EVENT_treasurehunt_popup_finish_celebration";
	public static readonly string EVENT_treasurehunt_temple_preview_header = "EVENT_treasurehunt_temple_preview_header";
	public static readonly string EVENT_treasurehunt_temple_preview_description = "EVENT_treasurehunt_temple_preview_description";
	public static readonly string EVENT_treasurehunt_temple_popup_header = "EVENT_treasurehunt_temple_popup_header";
	public static readonly string EVENT_treasurehunt_valentines_preview_header = "EVENT_treasurehunt_valentines_preview_header";
	public static readonly string EVENT_treasurehunt_valentines_preview_description = "EVENT_treasurehunt_valentines_preview_description";
	public static readonly string EVENT_treasurehunt_valentines_popup_header = "EVENT_treasurehunt_valentines_popup_header";
	public static readonly string EVENT_treasurehunt_easter_preview_header = "EVENT_treasurehunt_easter_preview_header";
	public static readonly string EVENT_treasurehunt_easter_preview_description = "EVENT_treasurehunt_easter_preview_description";
	public static readonly string EVENT_treasurehunt_easter_popup_header = "EVENT_treasurehunt_easter_popup_header";
	/// <summary>
	/// Three generic done keys. description1 and description2 end in a digit with no underscore,
	/// unlike the _1, _2 endings used by most numbered series here.
	/// </summary>
	public static readonly string EVENT_treasurehunt_done_banner = "EVENT_treasurehunt_done_banner";
	public static readonly string EVENT_treasurehunt_done_description1 = "EVENT_treasurehunt_done_description1";
	public static readonly string EVENT_treasurehunt_done_description2 = "EVENT_treasurehunt_done_description2";
	/// <summary>
	/// The lives pair with the shortest prefix, EVENT_reward_. EVENT_reward_lives_min is not a
	/// prefix of the other EVENT_ lives keys, because they insert treasurehunt_, offer_ or
	/// survival_ after EVENT_.
	/// </summary>
	public static readonly string EVENT_reward_lives_min = "EVENT_reward_lives_min";
	public static readonly string EVENT_reward_lives_h = "EVENT_reward_lives_h";
	/// <summary>
	/// Seven EVENT_offer_ keys, interrupted by GENERAL_discount_percentage.
	/// EVENT_offer_dialogue_title is a prefix of EVENT_offer_dialogue_title_birthday, and
	/// EVENT_offer_timer of EVENT_offer_timer_countdown_days.
	/// </summary>
	public static readonly string EVENT_offer_dialogue_title = "EVENT_offer_dialogue_title";
	public static readonly string EVENT_offer_dialogue_title_birthday = "EVENT_offer_dialogue_title_birthday";
	public static readonly string EVENT_offer_cost = "EVENT_offer_cost";
	public static readonly string EVENT_offer_timer = "EVENT_offer_timer";
	/// <summary>
	/// A GENERAL_ key placed inside the EVENT_offer_ run. Its prefix, not its position, decides
	/// which group it belongs to.
	/// </summary>
	public static readonly string GENERAL_discount_percentage = "GENERAL_discount_percentage";
	public static readonly string EVENT_offer_timer_countdown_days = "EVENT_offer_timer_countdown_days";
	public static readonly string EVENT_offer_reward_lives_min = "EVENT_offer_reward_lives_min";
	public static readonly string EVENT_offer_reward_lives_h = "EVENT_offer_reward_lives_h";
	/// <summary>
	/// Four EVENT_city_button_ keys: time_left and preview, each with a _title and a _days form.
	/// </summary>
	public static readonly string EVENT_city_button_time_left_title = "EVENT_city_button_time_left_title";
	public static readonly string EVENT_city_button_time_left_days = "EVENT_city_button_time_left_days";
	public static readonly string EVENT_city_button_preview_title = "EVENT_city_button_preview_title";
	public static readonly string EVENT_city_button_preview_days = "EVENT_city_button_preview_days";
	/// <summary>
	/// The fifty-seven EVENT_survival_ keys start here, with popup headers for five themes: jungle,
	/// vulcano, tower, halloween and newyear. Themes also recur in the preview and intro keys
	/// below.
	/// </summary>
	public static readonly string EVENT_survival_jungle_popup_header = "EVENT_survival_jungle_popup_header";
	public static readonly string EVENT_survival_vulcano_popup_header = "EVENT_survival_vulcano_popup_header";
	public static readonly string EVENT_survival_tower_popup_header = "EVENT_survival_tower_popup_header";
	public static readonly string EVENT_survival_halloween_popup_header = "EVENT_survival_halloween_popup_header";
	public static readonly string EVENT_survival_newyear_popup_header = "EVENT_survival_newyear_popup_header";
	/// <summary>
	/// popup_countdown and popup_tooltip_rewards have treasurehunt counterparts,
	/// EVENT_treasurehunt_popup_countdown and EVENT_treasurehunt_popup_tooltip_rewards.
	/// </summary>
	public static readonly string EVENT_survival_popup_countdown = "EVENT_survival_popup_countdown";
	public static readonly string EVENT_survival_popup_tooltip_rewards = "EVENT_survival_popup_tooltip_rewards";
	public static readonly string EVENT_survival_reward_lives_h = "EVENT_survival_reward_lives_h";
	public static readonly string EVENT_survival_reward_lives_min = "EVENT_survival_reward_lives_min";
	public static readonly string EVENT_survival_popup_button_back = "EVENT_survival_popup_button_back";
	/// <summary>
	/// Difficulty is written as _easy or _hard at the end of popup_description and
	/// reward_description, but as an infix in the tutorial keys (tutorial_easy_, tutorial_hard_).
	/// </summary>
	public static readonly string EVENT_survival_popup_description_easy = "EVENT_survival_popup_description_easy";
	public static readonly string EVENT_survival_popup_description_hard = "EVENT_survival_popup_description_hard";
	public static readonly string EVENT_survival_popup_description_event_done = "EVENT_survival_popup_description_event_done";
	public static readonly string EVENT_survival_pause_dialog_header = "EVENT_survival_pause_dialog_header";
	/// <summary>
	/// Four areyousure keys: header, description, and button_yes and button_no. UI_areyousure_ and
	/// EVENT_competition_powerups_areyousure_ are other families with the same word.
	/// </summary>
	public static readonly string EVENT_survival_areyousure_header = "EVENT_survival_areyousure_header";
	public static readonly string EVENT_survival_areyousure_description = "EVENT_survival_areyousure_description";
	public static readonly string EVENT_survival_areyousure_button_yes = "EVENT_survival_areyousure_button_yes";
	public static readonly string EVENT_survival_areyousure_button_no = "EVENT_survival_areyousure_button_no";
	/// <summary>
	/// Five survival reward keys: header, youwon, description_easy, description_hard and button.
	/// </summary>
	public static readonly string EVENT_survival_reward_header = "EVENT_survival_reward_header";
	public static readonly string EVENT_survival_reward_youwon = "EVENT_survival_reward_youwon";
	public static readonly string EVENT_survival_reward_description_easy = "EVENT_survival_reward_description_easy";
	public static readonly string EVENT_survival_reward_description_hard = "EVENT_survival_reward_description_hard";
	public static readonly string EVENT_survival_reward_button = "EVENT_survival_reward_button";
	/// <summary>
	/// Five preview headers and five preview descriptions, one per theme, around
	/// EVENT_survival_preview_time, followed by EVENT_survival_preview_button.
	/// </summary>
	public static readonly string EVENT_survival_jungle_preview_header = "EVENT_survival_jungle_preview_header";
	public static readonly string EVENT_survival_vulcano_preview_header = "EVENT_survival_vulcano_preview_header";
	public static readonly string EVENT_survival_tower_preview_header = "EVENT_survival_tower_preview_header";
	public static readonly string EVENT_survival_halloween_preview_header = "EVENT_survival_halloween_preview_header";
	public static readonly string EVENT_survival_newyear_preview_header = "EVENT_survival_newyear_preview_header";
	public static readonly string EVENT_survival_preview_time = "EVENT_survival_preview_time";
	public static readonly string EVENT_survival_jungle_preview_description = "EVENT_survival_jungle_preview_description";
	public static readonly string EVENT_survival_vulcano_preview_description = "EVENT_survival_vulcano_preview_description";
	public static readonly string EVENT_survival_tower_preview_description = "EVENT_survival_tower_preview_description";
	public static readonly string EVENT_survival_halloween_preview_description = "EVENT_survival_halloween_preview_description";
	public static readonly string EVENT_survival_newyear_preview_description = "EVENT_survival_newyear_preview_description";
	public static readonly string EVENT_survival_preview_button = "EVENT_survival_preview_button";
	public static readonly string EVENT_survival_jungle_intro_header = "EVENT_survival_jungle_intro_header";
	public static readonly string EVENT_survival_vulcano_intro_header = "EVENT_survival_vulcano_intro_header";
	public static readonly string EVENT_survival_tower_intro_header = "EVENT_survival_tower_intro_header";
	public static readonly string EVENT_survival_halloween_intro_description = "EVENT_survival_halloween_intro_description";
	public static readonly string EVENT_survival_newyear_intro_header = "EVENT_survival_newyear_intro_header";
	public static readonly string EVENT_survival_jungle_intro_description = "EVENT_survival_jungle_intro_description";
	public static readonly string EVENT_survival_vulcano_intro_description = "EVENT_survival_vulcano_intro_description";
	public static readonly string EVENT_survival_tower_intro_description = "EVENT_survival_tower_intro_description";
	public static readonly string EVENT_survival_newyear_intro_description = "EVENT_survival_newyear_intro_description";
	public static readonly string EVENT_survival_intro_button = "EVENT_survival_intro_button";
	public static readonly string EVENT_mission_beat_survival = "EVENT_mission_beat_survival";
	/// <summary>
	/// Ten tutorial keys: for each of easy and hard, a header, button_1, button_2, description_1
	/// and description_2.
	/// </summary>
	public static readonly string EVENT_survival_tutorial_easy_header = "EVENT_survival_tutorial_easy_header";
	public static readonly string EVENT_survival_tutorial_easy_button_1 = "EVENT_survival_tutorial_easy_button_1";
	public static readonly string EVENT_survival_tutorial_easy_button_2 = "EVENT_survival_tutorial_easy_button_2";
	public static readonly string EVENT_survival_tutorial_easy_description_1 = "EVENT_survival_tutorial_easy_description_1";
	public static readonly string EVENT_survival_tutorial_easy_description_2 = "EVENT_survival_tutorial_easy_description_2";
	public static readonly string EVENT_survival_tutorial_hard_header = "EVENT_survival_tutorial_hard_header";
	public static readonly string EVENT_survival_tutorial_hard_button_1 = "EVENT_survival_tutorial_hard_button_1";
	public static readonly string EVENT_survival_tutorial_hard_button_2 = "EVENT_survival_tutorial_hard_button_2";
	public static readonly string EVENT_survival_tutorial_hard_description_1 = "EVENT_survival_tutorial_hard_description_1";
	public static readonly string EVENT_survival_tutorial_hard_description_2 = "EVENT_survival_tutorial_hard_description_2";
	public static readonly string EVENT_survival_popup_finish_celebration = "EVENT_survival_popup_finish_celebration";
	/// <summary>
	/// The four DEMO_ keys, the only ones with that prefix.
	/// </summary>
	public static readonly string DEMO_loading_screen_info = "DEMO_loading_screen_info";
	public static readonly string DEMO_feature_not_in_demo = "DEMO_feature_not_in_demo";
	public static readonly string DEMO_end_of_content = "DEMO_end_of_content";
	public static readonly string DEMO_loading_screen_title = "DEMO_loading_screen_title";
	/// <summary>
	/// Four competition mission keys. The first three continue with powerup_competition_, while the
	/// poscounter key has competition_tournament_ with no powerup_.
	/// </summary>
	public static readonly string EVENT_mission_beat_powerup_competition_qualifying = "EVENT_mission_beat_powerup_competition_qualifying";
	public static readonly string EVENT_mission_beat_powerup_competition_tournament = "EVENT_mission_beat_powerup_competition_tournament";
	public static readonly string EVENT_mission_beat_powerup_competition_enter_tournament = "EVENT_mission_beat_powerup_competition_enter_tournament";
	public static readonly string EVENT_mission_beat_competition_tournament_poscounter = "EVENT_mission_beat_competition_tournament_poscounter";
	/// <summary>
	/// Three keys with the eventid_ infix: preview header, preview description and qualifying
	/// header.
	/// </summary>
	public static readonly string EVENT_competition_eventid_preview_header = "EVENT_competition_eventid_preview_header";
	public static readonly string EVENT_competition_eventid_preview_description = "EVENT_competition_eventid_preview_description";
	public static readonly string EVENT_competition_eventid_qualifying_header = "EVENT_competition_eventid_qualifying_header";
	/// <summary>
	/// Six EVENT_competition_qualifying_ keys: title, description, speech, tip, collect and button.
	/// reward_ and done_ keys of four each follow after the tutorial steps.
	/// </summary>
	public static readonly string EVENT_competition_qualifying_title = "EVENT_competition_qualifying_title";
	public static readonly string EVENT_competition_qualifying_description = "EVENT_competition_qualifying_description";
	public static readonly string EVENT_competition_qualifying_speech = "EVENT_competition_qualifying_speech";
	public static readonly string EVENT_competition_qualifying_tip = "EVENT_competition_qualifying_tip";
	public static readonly string EVENT_competition_qualifying_collect = "EVENT_competition_qualifying_collect";
	public static readonly string EVENT_competition_qualifying_button = "EVENT_competition_qualifying_button";
	/// <summary>
	/// Collect-tutorial steps 1 to 3 plus a button. The step numbers follow step with no
	/// underscore, as do the tournament tutorial steps below.
	/// </summary>
	public static readonly string EVENT_competition_powerup_tutorial_collect_step1 = "EVENT_competition_powerup_tutorial_collect_step1";
	public static readonly string EVENT_competition_powerup_tutorial_collect_step2 = "EVENT_competition_powerup_tutorial_collect_step2";
	public static readonly string EVENT_competition_powerup_tutorial_collect_step3 = "EVENT_competition_powerup_tutorial_collect_step3";
	public static readonly string EVENT_competition_powerup_tutorial_collect_button = "EVENT_competition_powerup_tutorial_collect_button";
	/// <summary>
	/// Four qualifying reward keys and four qualifying done keys, each set with header, title,
	/// description and button in that order.
	/// </summary>
	public static readonly string EVENT_competition_qualifying_reward_header = "EVENT_competition_qualifying_reward_header";
	public static readonly string EVENT_competition_qualifying_reward_title = "EVENT_competition_qualifying_reward_title";
	public static readonly string EVENT_competition_qualifying_reward_description = "EVENT_competition_qualifying_reward_description";
	public static readonly string EVENT_competition_qualifying_reward_button = "EVENT_competition_qualifying_reward_button";
	public static readonly string EVENT_competition_qualifying_done_header = "EVENT_competition_qualifying_done_header";
	public static readonly string EVENT_competition_qualifying_done_title = "EVENT_competition_qualifying_done_title";
	public static readonly string EVENT_competition_qualifying_done_description = "EVENT_competition_qualifying_done_description";
	public static readonly string EVENT_competition_qualifying_done_button = "EVENT_competition_qualifying_done_button";
	/// <summary>
	/// The tournament tutorial: a speech key, step1 to step3 and a button, five keys next to the
	/// four of the collect tutorial.
	/// </summary>
	public static readonly string EVENT_competition_powerup_tutorial_tournament_speech = "EVENT_competition_powerup_tutorial_tournament_speech";
	public static readonly string EVENT_competition_powerup_tutorial_tournament_step1 = "EVENT_competition_powerup_tutorial_tournament_step1";
	public static readonly string EVENT_competition_powerup_tutorial_tournament_step2 = "EVENT_competition_powerup_tutorial_tournament_step2";
	public static readonly string EVENT_competition_powerup_tutorial_tournament_step3 = "EVENT_competition_powerup_tutorial_tournament_step3";
	public static readonly string EVENT_competition_powerup_tutorial_tournament_button = "EVENT_competition_powerup_tutorial_tournament_button";
	/// <summary>
	/// EVENT_competition_powerup_tournament_header keeps powerup_, while the tournament keys after
	/// it use EVENT_competition_tournament_ directly, so the two prefixes do not overlap.
	/// </summary>
	public static readonly string EVENT_competition_powerup_tournament_header = "EVENT_competition_powerup_tournament_header";
	public static readonly string EVENT_competition_tournament_time_remaining = "EVENT_competition_tournament_time_remaining";
	public static readonly string EVENT_competition_tournament_yourposition = "EVENT_competition_tournament_yourposition";
	public static readonly string EVENT_competition_tournament_button = "EVENT_competition_tournament_button";
	/// <summary>
	/// Four offline keys: header, description, and button_reconnect and button_ok. Two reconnect
	/// keys follow, header and description.
	/// </summary>
	public static readonly string EVENT_competition_tournament_offline_header = "EVENT_competition_tournament_offline_header";
	public static readonly string EVENT_competition_tournament_offline_description = "EVENT_competition_tournament_offline_description";
	public static readonly string EVENT_competition_tournament_offline_button_reconnect = "EVENT_competition_tournament_offline_button_reconnect";
	public static readonly string EVENT_competition_tournament_offline_button_ok = "EVENT_competition_tournament_offline_button_ok";
	public static readonly string EVENT_competition_tournament_reconnect_header = "EVENT_competition_tournament_reconnect_header";
	public static readonly string EVENT_competition_tournament_reconnect_description = "EVENT_competition_tournament_reconnect_description";
	/// <summary>
	/// Eight end keys: header, description, three win keys (text, share, button) and three lose
	/// keys (text, text_alt, button).
	/// </summary>
	public static readonly string EVENT_competition_tournament_end_header = "EVENT_competition_tournament_end_header";
	public static readonly string EVENT_competition_tournament_end_description = "EVENT_competition_tournament_end_description";
	public static readonly string EVENT_competition_tournament_end_win_text = "EVENT_competition_tournament_end_win_text";
	public static readonly string EVENT_competition_tournament_end_win_share = "EVENT_competition_tournament_end_win_share";
	public static readonly string EVENT_competition_tournament_end_win_button = "EVENT_competition_tournament_end_win_button";
	public static readonly string EVENT_competition_tournament_end_lose_text = "EVENT_competition_tournament_end_lose_text";
	public static readonly string EVENT_competition_tournament_end_lose_text_alt = "EVENT_competition_tournament_end_lose_text_alt";
	public static readonly string EVENT_competition_tournament_end_lose_button = "EVENT_competition_tournament_end_lose_button";
	/// <summary>
	/// Five win tier texts numbered tier1 to tier5, the digit written straight after tier.
	/// </summary>
	public static readonly string EVENT_competition_tournament_end_win_tier1_text = "EVENT_competition_tournament_end_win_tier1_text";
	public static readonly string EVENT_competition_tournament_end_win_tier2_text = "EVENT_competition_tournament_end_win_tier2_text";
	public static readonly string EVENT_competition_tournament_end_win_tier3_text = "EVENT_competition_tournament_end_win_tier3_text";
	public static readonly string EVENT_competition_tournament_end_win_tier4_text = "EVENT_competition_tournament_end_win_tier4_text";
	public static readonly string EVENT_competition_tournament_end_win_tier5_text = "EVENT_competition_tournament_end_win_tier5_text";
	/// <summary>
	/// Five end_offline keys: header, title1, title2, description and reconnect_button.
	/// </summary>
	public static readonly string EVENT_competition_tournament_end_offline_header = "EVENT_competition_tournament_end_offline_header";
	public static readonly string EVENT_competition_tournament_end_offline_title1 = "EVENT_competition_tournament_end_offline_title1";
	public static readonly string EVENT_competition_tournament_end_offline_title2 = "EVENT_competition_tournament_end_offline_title2";
	public static readonly string EVENT_competition_tournament_end_offline_description = "EVENT_competition_tournament_end_offline_description";
	public static readonly string EVENT_competition_tournament_end_offline_reconnect_button = "EVENT_competition_tournament_end_offline_reconnect_button";
	/// <summary>
	/// Four EVENT_start_level_competition_ keys. CITY_start_level_ is a different prefix, so the
	/// two sets never overlap.
	/// </summary>
	public static readonly string EVENT_start_level_competition_multiplier = "EVENT_start_level_competition_multiplier";
	public static readonly string EVENT_start_level_competition_powerup_title = "EVENT_start_level_competition_powerup_title";
	public static readonly string EVENT_start_level_competition_powerup_info = "EVENT_start_level_competition_powerup_info";
	public static readonly string EVENT_start_level_competition_powerup_no_companion = "EVENT_start_level_competition_powerup_no_companion";
	/// <summary>
	/// Four powerups areyousure keys: header, description, yes and no.
	/// </summary>
	public static readonly string EVENT_competition_powerups_areyousure_header = "EVENT_competition_powerups_areyousure_header";
	public static readonly string EVENT_competition_powerups_areyousure_description = "EVENT_competition_powerups_areyousure_description";
	public static readonly string EVENT_competition_powerups_areyousure_yes = "EVENT_competition_powerups_areyousure_yes";
	public static readonly string EVENT_competition_powerups_areyousure_no = "EVENT_competition_powerups_areyousure_no";
	public static readonly string EVENT_Appstore_competition_event = "EVENT_Appstore_competition_event";
	/// <summary>
	/// Three greek treasurehunt keys, in the order preview_header, popup_header,
	/// preview_description.
	/// </summary>
	public static readonly string EVENT_treasurehunt_greek_preview_header = "EVENT_treasurehunt_greek_preview_header";
	public static readonly string EVENT_treasurehunt_greek_popup_header = "EVENT_treasurehunt_greek_popup_header";
	public static readonly string EVENT_treasurehunt_greek_preview_description = "EVENT_treasurehunt_greek_preview_description";
	/// <summary>
	/// Four tournament end reward keys: header, title, description and button.
	/// </summary>
	public static readonly string EVENT_competition_tournament_end_reward_header = "EVENT_competition_tournament_end_reward_header";
	public static readonly string EVENT_competition_tournament_end_reward_title = "EVENT_competition_tournament_end_reward_title";
	public static readonly string EVENT_competition_tournament_end_reward_description = "EVENT_competition_tournament_end_reward_description";
	public static readonly string EVENT_competition_tournament_end_reward_button = "EVENT_competition_tournament_end_reward_button";
	/// <summary>
	/// The thirty-ninth NOTIFICATIONS_ key, standing apart from the other 38.
	/// </summary>
	public static readonly string NOTIFICATIONS_competition_pushed_from_top10 = "NOTIFICATIONS_competition_pushed_from_top10";
	/// <summary>
	/// Seventeen UI_timelock_ keys: nine popup_ and eight tooltip_. Both sets include timer_days,
	/// _hours, _minutes and _seconds. The popup writes comingsoon as one word and the tooltip
	/// writes coming_soon, so the two endings are not interchangeable.
	/// </summary>
	public static readonly string UI_timelock_popup_header = "UI_timelock_popup_header";
	public static readonly string UI_timelock_popup_timer_info = "UI_timelock_popup_timer_info";
	public static readonly string UI_timelock_popup_timer_days = "UI_timelock_popup_timer_days";
	public static readonly string UI_timelock_popup_timer_hours = "UI_timelock_popup_timer_hours";
	public static readonly string UI_timelock_popup_timer_minutes = "UI_timelock_popup_timer_minutes";
	public static readonly string UI_timelock_popup_timer_seconds = "UI_timelock_popup_timer_seconds";
	public static readonly string UI_timelock_popup_comingsoon = "UI_timelock_popup_comingsoon";
	public static readonly string UI_timelock_popup_speech = "UI_timelock_popup_speech";
	public static readonly string UI_timelock_popup_button_showme = "UI_timelock_popup_button_showme";
	/// <summary>
	/// The eight tooltip keys add unlock_info and unlock_button, which have no popup counterpart.
	/// </summary>
	public static readonly string UI_timelock_tooltip_unlock_info = "UI_timelock_tooltip_unlock_info";
	public static readonly string UI_timelock_tooltip_unlock_button = "UI_timelock_tooltip_unlock_button";
	public static readonly string UI_timelock_tooltip_timer_info = "UI_timelock_tooltip_timer_info";
	public static readonly string UI_timelock_tooltip_timer_days = "UI_timelock_tooltip_timer_days";
	public static readonly string UI_timelock_tooltip_timer_hours = "UI_timelock_tooltip_timer_hours";
	public static readonly string UI_timelock_tooltip_timer_minutes = "UI_timelock_tooltip_timer_minutes";
	public static readonly string UI_timelock_tooltip_timer_seconds = "UI_timelock_tooltip_timer_seconds";
	public static readonly string UI_timelock_tooltip_coming_soon = "UI_timelock_tooltip_coming_soon";
	/// <summary>
	/// Four TUTORIAL_ keys: the short TUTORIAL_wheel and three play_button speech keys.
	/// play_button_play is a prefix of play_button_play_early.
	/// </summary>
	public static readonly string TUTORIAL_wheel = "TUTORIAL_wheel";
	public static readonly string TUTORIAL_speech_play_button_play_early = "TUTORIAL_speech_play_button_play_early";
	public static readonly string TUTORIAL_speech_play_button_play = "TUTORIAL_speech_play_button_play";
	public static readonly string TUTORIAL_speech_play_button_build = "TUTORIAL_speech_play_button_build";
	/// <summary>
	/// Thirty-eight DAILY_BONUS_ keys, split into runs of 31 and 7 by GAMEPLAY_boost_button_free.
	/// DAILY_BONUS_mystery_gift_name is contained in DAILY_BONUS_great_mystery_gift_name, so only
	/// an equality test tells those two apart.
	/// </summary>
	public static readonly string DAILY_BONUS_dialog_headline = "DAILY_BONUS_dialog_headline";
	public static readonly string DAILY_BONUS_day_count = "DAILY_BONUS_day_count";
	public static readonly string DAILY_BONUS_day_count_break = "DAILY_BONUS_day_count_break";
	public static readonly string DAILY_BONUS_next_day = "DAILY_BONUS_next_day";
	public static readonly string DAILY_BONUS_minutes_count = "DAILY_BONUS_minutes_count";
	public static readonly string DAILY_BONUS_day_progression = "DAILY_BONUS_day_progression";
	public static readonly string DAILY_BONUS_tap_to_continue = "DAILY_BONUS_tap_to_continue";
	public static readonly string DAILY_BONUS_mystery_gift_name = "DAILY_BONUS_mystery_gift_name";
	public static readonly string DAILY_BONUS_great_mystery_gift_name = "DAILY_BONUS_great_mystery_gift_name";
	/// <summary>
	/// Two double keys, resources and coins. Each reappears with _desc and with _tooltip, six keys
	/// in all.
	/// </summary>
	public static readonly string DAILY_BONUS_double_resources = "DAILY_BONUS_double_resources";
	public static readonly string DAILY_BONUS_double_coins = "DAILY_BONUS_double_coins";
	/// <summary>
	/// Three free boost keys (magnet, fireball, bomb) with matching _desc keys. The short form
	/// _desc is used here, where most other groups write _description.
	/// </summary>
	public static readonly string DAILY_BONUS_free_magnet = "DAILY_BONUS_free_magnet";
	public static readonly string DAILY_BONUS_free_fireball = "DAILY_BONUS_free_fireball";
	public static readonly string DAILY_BONUS_free_bomb = "DAILY_BONUS_free_bomb";
	public static readonly string DAILY_BONUS_free_magnet_desc = "DAILY_BONUS_free_magnet_desc";
	public static readonly string DAILY_BONUS_free_fireball_desc = "DAILY_BONUS_free_fireball_desc";
	public static readonly string DAILY_BONUS_free_bomb_desc = "DAILY_BONUS_free_bomb_desc";
	public static readonly string DAILY_BONUS_double_coins_desc = "DAILY_BONUS_double_coins_desc";
	public static readonly string DAILY_BONUS_double_resources_desc = "DAILY_BONUS_double_resources_desc";
	public static readonly string DAILY_BONUS_unlimited_lives = "DAILY_BONUS_unlimited_lives";
	public static readonly string DAILY_BONUS_unlimited_lives_desc = "DAILY_BONUS_unlimited_lives_desc";
	public static readonly string DAILY_BONUS_button_claim = "DAILY_BONUS_button_claim";
	public static readonly string DAILY_BONUS_today = "DAILY_BONUS_today";
	public static readonly string DAILY_BONUS_booster_tooltip = "DAILY_BONUS_booster_tooltip";
	public static readonly string DAILY_BONUS_double_coins_tooltip = "DAILY_BONUS_double_coins_tooltip";
	public static readonly string DAILY_BONUS_double_resources_tooltip = "DAILY_BONUS_double_resources_tooltip";
	public static readonly string DAILY_BONUS_teaser = "DAILY_BONUS_teaser";
	public static readonly string DAILY_BONUS_final_reward_title = "DAILY_BONUS_final_reward_title";
	public static readonly string DAILY_BONUS_final_reward_desc = "DAILY_BONUS_final_reward_desc";
	public static readonly string DAILY_BONUS_button_cool = "DAILY_BONUS_button_cool";
	public static readonly string DAILY_BONUS_level_start_title = "DAILY_BONUS_level_start_title";
	/// <summary>
	/// A GAMEPLAY_ key placed inside the DAILY_BONUS_ run. The runtime resolves it by name, so its
	/// neighbours are irrelevant.
	/// </summary>
	public static readonly string GAMEPLAY_boost_button_free = "GAMEPLAY_boost_button_free";
	public static readonly string DAILY_BONUS_wheel_spin_free = "DAILY_BONUS_wheel_spin_free";
	public static readonly string DAILY_BONUS_welcome_back = "DAILY_BONUS_welcome_back";
	public static readonly string DAILY_BONUS_exit_title = "DAILY_BONUS_exit_title";
	public static readonly string DAILY_BONUS_exit_desc = "DAILY_BONUS_exit_desc";
	public static readonly string DAILY_BONUS_badge_bonus = "DAILY_BONUS_badge_bonus";
	/// <summary>
	/// DAILY_BONUS_button_noadclaim ends with adclaim, so an ends-with test for adclaim matches
	/// both of these keys. There are four DAILY_BONUS_button_ keys: claim, cool, adclaim and
	/// noadclaim.
	/// </summary>
	public static readonly string DAILY_BONUS_button_adclaim = "DAILY_BONUS_button_adclaim";
	public static readonly string DAILY_BONUS_button_noadclaim = "DAILY_BONUS_button_noadclaim";
	/// <summary>
	/// The third pigeon objective key, apart from the pigeon_house and pigeon_screw popups higher
	/// up.
	/// </summary>
	public static readonly string TUTORIAL_popup_objective_pigeon_shell = "TUTORIAL_popup_objective_pigeon_shell";
	/// <summary>
	/// Thirteen PIGGYBANK_ keys: six popup_ keys (header, description, tip, purchase_info_1 and _2,
	/// full), five reward_ keys (tap, header, got, description, button) and two button_ keys (full,
	/// timer).
	/// </summary>
	public static readonly string PIGGYBANK_popup_header = "PIGGYBANK_popup_header";
	public static readonly string PIGGYBANK_popup_description = "PIGGYBANK_popup_description";
	public static readonly string PIGGYBANK_popup_tip = "PIGGYBANK_popup_tip";
	public static readonly string PIGGYBANK_popup_purchase_info_1 = "PIGGYBANK_popup_purchase_info_1";
	public static readonly string PIGGYBANK_popup_purchase_info_2 = "PIGGYBANK_popup_purchase_info_2";
	public static readonly string PIGGYBANK_popup_full = "PIGGYBANK_popup_full";
	public static readonly string PIGGYBANK_reward_tap = "PIGGYBANK_reward_tap";
	public static readonly string PIGGYBANK_reward_header = "PIGGYBANK_reward_header";
	public static readonly string PIGGYBANK_reward_got = "PIGGYBANK_reward_got";
	public static readonly string PIGGYBANK_reward_description = "PIGGYBANK_reward_description";
	public static readonly string PIGGYBANK_reward_button = "PIGGYBANK_reward_button";
	public static readonly string PIGGYBANK_button_full = "PIGGYBANK_button_full";
	public static readonly string PIGGYBANK_button_timer = "PIGGYBANK_button_timer";
	/// <summary>
	/// Six daily-deal keys. SHOP_daily_deal_value writes daily_deal with an underscore, while the
	/// other five write dailydeal, so a prefix search for SHOP_dailydeal_ returns five of the six.
	/// </summary>
	public static readonly string SHOP_dailydeal_title_small_value = "SHOP_dailydeal_title_small_value";
	public static readonly string SHOP_dailydeal_title_medium_value = "SHOP_dailydeal_title_medium_value";
	public static readonly string SHOP_dailydeal_title_large_value = "SHOP_dailydeal_title_large_value";
	public static readonly string SHOP_daily_deal_value = "SHOP_daily_deal_value";
	public static readonly string SHOP_dailydeal_popup_title = "SHOP_dailydeal_popup_title";
	public static readonly string SHOP_dailydeal_popup_showme = "SHOP_dailydeal_popup_showme";
	/// <summary>
	/// Four GENERAL_timed_reward_label_ keys. min and h are each prefixes of another key
	/// (min_linebreak, h_space), so only equality distinguishes, for example, _min from
	/// _min_linebreak.
	/// </summary>
	public static readonly string GENERAL_timed_reward_label_min_linebreak = "GENERAL_timed_reward_label_min_linebreak";
	public static readonly string GENERAL_timed_reward_label_h_space = "GENERAL_timed_reward_label_h_space";
	public static readonly string GENERAL_timed_reward_label_min = "GENERAL_timed_reward_label_min";
	public static readonly string GENERAL_timed_reward_label_h = "GENERAL_timed_reward_label_h";
	/// <summary>
	/// Eight UI_areyousure_ keys: header, title, description, coffeerush, coins, resources, sparks
	/// and button.
	/// </summary>
	public static readonly string UI_areyousure_header = "UI_areyousure_header";
	public static readonly string UI_areyousure_title = "UI_areyousure_title";
	public static readonly string UI_areyousure_description = "UI_areyousure_description";
	public static readonly string UI_areyousure_coffeerush = "UI_areyousure_coffeerush";
	public static readonly string UI_areyousure_coins = "UI_areyousure_coins";
	public static readonly string UI_areyousure_resources = "UI_areyousure_resources";
	public static readonly string UI_areyousure_sparks = "UI_areyousure_sparks";
	public static readonly string UI_areyousure_button = "UI_areyousure_button";
	/// <summary>
	/// The thirteenth CITY_start_level_ key, placed next to the COFFEE_RUSH_ keys.
	/// </summary>
	public static readonly string CITY_start_level_coffeerush = "CITY_start_level_coffeerush";
	/// <summary>
	/// Twenty-six COFFEE_RUSH_ keys: a map tooltip header, five info_ keys (header, step_1 to _3,
	/// button), seven main_ keys, a reward_header, three rewards_ keys, and three three-key sets
	/// for time_up, lost and time_up_monument.
	/// </summary>
	public static readonly string COFFEE_RUSH_map_coffeerush_tooltip_header = "COFFEE_RUSH_map_coffeerush_tooltip_header";
	public static readonly string COFFEE_RUSH_info_header = "COFFEE_RUSH_info_header";
	public static readonly string COFFEE_RUSH_info_step_1 = "COFFEE_RUSH_info_step_1";
	public static readonly string COFFEE_RUSH_info_step_2 = "COFFEE_RUSH_info_step_2";
	public static readonly string COFFEE_RUSH_info_step_3 = "COFFEE_RUSH_info_step_3";
	public static readonly string COFFEE_RUSH_info_button = "COFFEE_RUSH_info_button";
	public static readonly string COFFEE_RUSH_main_header = "COFFEE_RUSH_main_header";
	public static readonly string COFFEE_RUSH_main_title = "COFFEE_RUSH_main_title";
	/// <summary>
	/// Three size keys, small, medium and large, in the same order as
	/// SHOP_dailydeal_title_small_value, _medium_value and _large_value.
	/// </summary>
	public static readonly string COFFEE_RUSH_main_small = "COFFEE_RUSH_main_small";
	public static readonly string COFFEE_RUSH_main_medium = "COFFEE_RUSH_main_medium";
	public static readonly string COFFEE_RUSH_main_large = "COFFEE_RUSH_main_large";
	public static readonly string COFFEE_RUSH_main_description = "COFFEE_RUSH_main_description";
	public static readonly string COFFEE_RUSH_main_button = "COFFEE_RUSH_main_button";
	/// <summary>
	/// The header says reward_ while the three keys after it say rewards_, so COFFEE_RUSH_reward_
	/// and COFFEE_RUSH_rewards_ each match only their own keys.
	/// </summary>
	public static readonly string COFFEE_RUSH_reward_header = "COFFEE_RUSH_reward_header";
	public static readonly string COFFEE_RUSH_rewards_won = "COFFEE_RUSH_rewards_won";
	public static readonly string COFFEE_RUSH_rewards_message = "COFFEE_RUSH_rewards_message";
	public static readonly string COFFEE_RUSH_rewards_claim_button = "COFFEE_RUSH_rewards_claim_button";
	public static readonly string COFFEE_RUSH_time_up_header = "COFFEE_RUSH_time_up_header";
	public static readonly string COFFEE_RUSH_time_up_description = "COFFEE_RUSH_time_up_description";
	public static readonly string COFFEE_RUSH_time_up_button = "COFFEE_RUSH_time_up_button";
	public static readonly string COFFEE_RUSH_lost_header = "COFFEE_RUSH_lost_header";
	public static readonly string COFFEE_RUSH_lost_description = "COFFEE_RUSH_lost_description";
	public static readonly string COFFEE_RUSH_lost_button = "COFFEE_RUSH_lost_button";
	/// <summary>
	/// COFFEE_RUSH_time_up_ is a prefix of all six time_up keys, the plain three and the three
	/// time_up_monument keys, so a prefix search at that point returns both sets.
	/// </summary>
	public static readonly string COFFEE_RUSH_time_up_monument_header = "COFFEE_RUSH_time_up_monument_header";
	public static readonly string COFFEE_RUSH_time_up_monument_description = "COFFEE_RUSH_time_up_monument_description";
	public static readonly string COFFEE_RUSH_time_up_monument_button = "COFFEE_RUSH_time_up_monument_button";
	/// <summary>
	/// Nine LEVEL_RESULT_ keys: one claim_double button, five how_to_ keys (header, step_1 to _3,
	/// button_okay) and three wheel_ keys (header, speech, button_watch).
	/// </summary>
	public static readonly string LEVEL_RESULT_reward_screen_button_claim_double = "LEVEL_RESULT_reward_screen_button_claim_double";
	public static readonly string LEVEL_RESULT_how_to_header = "LEVEL_RESULT_how_to_header";
	public static readonly string LEVEL_RESULT_how_to_description_step_1 = "LEVEL_RESULT_how_to_description_step_1";
	public static readonly string LEVEL_RESULT_how_to_description_step_2 = "LEVEL_RESULT_how_to_description_step_2";
	public static readonly string LEVEL_RESULT_how_to_description_step_3 = "LEVEL_RESULT_how_to_description_step_3";
	public static readonly string LEVEL_RESULT_how_to_button_okay = "LEVEL_RESULT_how_to_button_okay";
	public static readonly string LEVEL_RESULT_wheel_header = "LEVEL_RESULT_wheel_header";
	public static readonly string LEVEL_RESULT_wheel_speech = "LEVEL_RESULT_wheel_speech";
	public static readonly string LEVEL_RESULT_wheel_button_watch = "LEVEL_RESULT_wheel_button_watch";
	/// <summary>
	/// Thirty-one QUESTS_description_ keys, one per quest stem: four match_ keys, collect_ and
	/// beat_ keys, seven activate_ keys, four use_ keys, and single keys for wheel, coins, beavers,
	/// monuments, trades and factories.
	/// </summary>
	public static readonly string QUESTS_description_match_tomatoes = "QUESTS_description_match_tomatoes";
	public static readonly string QUESTS_description_match_apples = "QUESTS_description_match_apples";
	public static readonly string QUESTS_description_match_oranges = "QUESTS_description_match_oranges";
	public static readonly string QUESTS_description_match_all_fruits = "QUESTS_description_match_all_fruits";
	public static readonly string QUESTS_description_collect_points = "QUESTS_description_collect_points";
	/// <summary>
	/// beat_tier1 to beat_tier3 put the digit straight after tier, whereas CITY_start_level_tier_1
	/// to _3 use an underscore. The two sets cannot be built from one common pattern.
	/// </summary>
	public static readonly string QUESTS_description_beat_tier1 = "QUESTS_description_beat_tier1";
	public static readonly string QUESTS_description_beat_tier2 = "QUESTS_description_beat_tier2";
	public static readonly string QUESTS_description_beat_tier3 = "QUESTS_description_beat_tier3";
	public static readonly string QUESTS_description_light_lanterns = "QUESTS_description_light_lanterns";
	public static readonly string QUESTS_description_collect_cupcakes = "QUESTS_description_collect_cupcakes";
	public static readonly string QUESTS_description_collect_golden_keys = "QUESTS_description_collect_golden_keys";
	public static readonly string QUESTS_description_destroy_pigeon_houses = "QUESTS_description_destroy_pigeon_houses";
	public static readonly string QUESTS_description_bring_balloon_to_top = "QUESTS_description_bring_balloon_to_top";
	/// <summary>
	/// Seven activate_ keys, from firecracker to any_powerups. activate_bomb is a prefix of neither
	/// jumping_bomb nor fire_bomb, since those put another word before bomb.
	/// </summary>
	public static readonly string QUESTS_description_activate_firecracker = "QUESTS_description_activate_firecracker";
	public static readonly string QUESTS_description_activate_bomb = "QUESTS_description_activate_bomb";
	public static readonly string QUESTS_description_activate_jumping_bomb = "QUESTS_description_activate_jumping_bomb";
	public static readonly string QUESTS_description_activate_fire_bomb = "QUESTS_description_activate_fire_bomb";
	public static readonly string QUESTS_description_activate_color_splash = "QUESTS_description_activate_color_splash";
	public static readonly string QUESTS_description_activate_arrow = "QUESTS_description_activate_arrow";
	public static readonly string QUESTS_description_activate_any_powerups = "QUESTS_description_activate_any_powerups";
	public static readonly string QUESTS_description_use_fireballs = "QUESTS_description_use_fireballs";
	public static readonly string QUESTS_description_use_magnets = "QUESTS_description_use_magnets";
	public static readonly string QUESTS_description_use_bomb_rushs = "QUESTS_description_use_bomb_rushs";
	public static readonly string QUESTS_description_use_any_boosters = "QUESTS_description_use_any_boosters";
	public static readonly string QUESTS_description_spin_a_wheel = "QUESTS_description_spin_a_wheel";
	public static readonly string QUESTS_description_earn_coins = "QUESTS_description_earn_coins";
	public static readonly string QUESTS_description_spend_coins = "QUESTS_description_spend_coins";
	public static readonly string QUESTS_description_collect_beavers = "QUESTS_description_collect_beavers";
	public static readonly string QUESTS_description_build_monuments = "QUESTS_description_build_monuments";
	public static readonly string QUESTS_description_make_trades = "QUESTS_description_make_trades";
	public static readonly string QUESTS_description_upgrade_factories = "QUESTS_description_upgrade_factories";
	/// <summary>
	/// Six QUESTS_info_ keys: header, step1 to step3, new_task and button.
	/// </summary>
	public static readonly string QUESTS_info_header = "QUESTS_info_header";
	public static readonly string QUESTS_info_step1 = "QUESTS_info_step1";
	public static readonly string QUESTS_info_step2 = "QUESTS_info_step2";
	public static readonly string QUESTS_info_step3 = "QUESTS_info_step3";
	public static readonly string QUESTS_info_new_task = "QUESTS_info_new_task";
	public static readonly string QUESTS_info_button = "QUESTS_info_button";
	/// <summary>
	/// Six questscreen keys, with three more (are_you_sure, yes, no) after
	/// CITY_mission_beat_quests.
	/// </summary>
	public static readonly string QUESTS_questscreen_header = "QUESTS_questscreen_header";
	public static readonly string QUESTS_questscreen_mainprize_description = "QUESTS_questscreen_mainprize_description";
	public static readonly string QUESTS_questscreen_pay_to_skip = "QUESTS_questscreen_pay_to_skip";
	public static readonly string QUESTS_questscreen_new_quest_in = "QUESTS_questscreen_new_quest_in";
	public static readonly string QUESTS_questscreen_rewards = "QUESTS_questscreen_rewards";
	public static readonly string QUESTS_questscreen_info_button_text = "QUESTS_questscreen_info_button_text";
	/// <summary>
	/// main_reward and quest_reward each have five keys in the same order: header, title, you_won,
	/// description, button. A tooltip key and a city_switch tooltip key follow.
	/// </summary>
	public static readonly string QUESTS_main_reward_header = "QUESTS_main_reward_header";
	public static readonly string QUESTS_main_reward_title = "QUESTS_main_reward_title";
	public static readonly string QUESTS_main_reward_you_won = "QUESTS_main_reward_you_won";
	public static readonly string QUESTS_main_reward_description = "QUESTS_main_reward_description";
	public static readonly string QUESTS_main_reward_button = "QUESTS_main_reward_button";
	public static readonly string QUESTS_quest_reward_header = "QUESTS_quest_reward_header";
	public static readonly string QUESTS_quest_reward_title = "QUESTS_quest_reward_title";
	public static readonly string QUESTS_quest_reward_you_won = "QUESTS_quest_reward_you_won";
	public static readonly string QUESTS_quest_reward_description = "QUESTS_quest_reward_description";
	public static readonly string QUESTS_quest_reward_button = "QUESTS_quest_reward_button";
	public static readonly string QUESTS_main_prize_tooltip_rewards = "QUESTS_main_prize_tooltip_rewards";
	public static readonly string QUESTS_city_switch_tooltip_description = "QUESTS_city_switch_tooltip_description";
	/// <summary>
	/// The only CITY_ key inside the QUESTS_ block. It is one of the 79 keys that match the prefix
	/// CITY_mission_.
	/// </summary>
	public static readonly string CITY_mission_beat_quests = "CITY_mission_beat_quests";
	public static readonly string QUESTS_questscreen_are_you_sure = "QUESTS_questscreen_are_you_sure";
	public static readonly string QUESTS_questscreen_yes = "QUESTS_questscreen_yes";
	public static readonly string QUESTS_questscreen_no = "QUESTS_questscreen_no";
	/// <summary>
	/// Thirty COLLECTIONS_ keys: four row_rewards, four rarity letters, duplicates_header,
	/// dialog_title, five set_rewards, completed, two tooltip keys, three consolation keys, four
	/// intro keys, and five info keys.
	/// </summary>
	public static readonly string COLLECTIONS_row_rewards_header = "COLLECTIONS_row_rewards_header";
	public static readonly string COLLECTIONS_row_rewards_title = "COLLECTIONS_row_rewards_title";
	public static readonly string COLLECTIONS_row_rewards_description = "COLLECTIONS_row_rewards_description";
	public static readonly string COLLECTIONS_row_rewards_button = "COLLECTIONS_row_rewards_button";
	/// <summary>
	/// The rarity suffixes are single upper-case letters (C, R, E, L). A lower-case letter would
	/// make a different string with no field.
	/// </summary>
	public static readonly string COLLECTIONS_rarity_C = "COLLECTIONS_rarity_C";
	public static readonly string COLLECTIONS_rarity_R = "COLLECTIONS_rarity_R";
	public static readonly string COLLECTIONS_rarity_E = "COLLECTIONS_rarity_E";
	public static readonly string COLLECTIONS_rarity_L = "COLLECTIONS_rarity_L";
	public static readonly string COLLECTIONS_duplicates_header = "COLLECTIONS_duplicates_header";
	public static readonly string COLLECTIONS_dialog_title = "COLLECTIONS_dialog_title";
	public static readonly string COLLECTIONS_set_rewards_header = "COLLECTIONS_set_rewards_header";
	public static readonly string COLLECTIONS_set_rewards_title = "COLLECTIONS_set_rewards_title";
	public static readonly string COLLECTIONS_set_rewards_description = "COLLECTIONS_set_rewards_description";
	public static readonly string COLLECTIONS_set_rewards_hats_description = "COLLECTIONS_set_rewards_hats_description";
	public static readonly string COLLECTIONS_set_rewards_button = "COLLECTIONS_set_rewards_button";
	public static readonly string COLLECTIONS_completed = "COLLECTIONS_completed";
	public static readonly string COLLECTIONS_tooltip_rewards = "COLLECTIONS_tooltip_rewards";
	public static readonly string COLLECTIONS_tooltip_description = "COLLECTIONS_tooltip_description";
	/// <summary>
	/// The three consolation keys are header, title and description. Unlike the row, set and intro
	/// groups, which each have a _button key, this group has none.
	/// </summary>
	public static readonly string COLLECTIONS_consolation_rewards_header = "COLLECTIONS_consolation_rewards_header";
	public static readonly string COLLECTIONS_consolation_rewards_title = "COLLECTIONS_consolation_rewards_title";
	public static readonly string COLLECTIONS_consolation_rewards_description = "COLLECTIONS_consolation_rewards_description";
	public static readonly string COLLECTIONS_intro_rewards_header = "COLLECTIONS_intro_rewards_header";
	public static readonly string COLLECTIONS_intro_rewards_title = "COLLECTIONS_intro_rewards_title";
	public static readonly string COLLECTIONS_intro_rewards_description = "COLLECTIONS_intro_rewards_description";
	public static readonly string COLLECTIONS_intro_rewards_button = "COLLECTIONS_intro_rewards_button";
	public static readonly string COLLECTIONS_info_dialog_header = "COLLECTIONS_info_dialog_header";
	public static readonly string COLLECTIONS_info_step1 = "COLLECTIONS_info_step1";
	public static readonly string COLLECTIONS_info_step2 = "COLLECTIONS_info_step2";
	public static readonly string COLLECTIONS_info_step3 = "COLLECTIONS_info_step3";
	public static readonly string COLLECTIONS_info_button = "COLLECTIONS_info_button";
	/// <summary>
	/// 114 CITY_NAME_ keys for 19 animal stems, each numbered _00 to _05. Worked example: stem
	/// koala and index 3 give CITY_NAME_koala_03, which exists; index 6 would give
	/// CITY_NAME_koala_06, which names no field.
	/// </summary>
	public static readonly string CITY_NAME_sealion_00 = "CITY_NAME_sealion_00";
	public static readonly string CITY_NAME_sealion_01 = "CITY_NAME_sealion_01";
	public static readonly string CITY_NAME_sealion_02 = "CITY_NAME_sealion_02";
	public static readonly string CITY_NAME_sealion_03 = "CITY_NAME_sealion_03";
	public static readonly string CITY_NAME_sealion_04 = "CITY_NAME_sealion_04";
	public static readonly string CITY_NAME_sealion_05 = "CITY_NAME_sealion_05";
	public static readonly string CITY_NAME_poodle_00 = "CITY_NAME_poodle_00";
	public static readonly string CITY_NAME_poodle_01 = "CITY_NAME_poodle_01";
	public static readonly string CITY_NAME_poodle_02 = "CITY_NAME_poodle_02";
	public static readonly string CITY_NAME_poodle_03 = "CITY_NAME_poodle_03";
	public static readonly string CITY_NAME_poodle_04 = "CITY_NAME_poodle_04";
	public static readonly string CITY_NAME_poodle_05 = "CITY_NAME_poodle_05";
	public static readonly string CITY_NAME_panda_00 = "CITY_NAME_panda_00";
	public static readonly string CITY_NAME_panda_01 = "CITY_NAME_panda_01";
	public static readonly string CITY_NAME_panda_02 = "CITY_NAME_panda_02";
	public static readonly string CITY_NAME_panda_03 = "CITY_NAME_panda_03";
	public static readonly string CITY_NAME_panda_04 = "CITY_NAME_panda_04";
	public static readonly string CITY_NAME_panda_05 = "CITY_NAME_panda_05";
	public static readonly string CITY_NAME_anteater_00 = "CITY_NAME_anteater_00";
	public static readonly string CITY_NAME_anteater_01 = "CITY_NAME_anteater_01";
	public static readonly string CITY_NAME_anteater_02 = "CITY_NAME_anteater_02";
	public static readonly string CITY_NAME_anteater_03 = "CITY_NAME_anteater_03";
	public static readonly string CITY_NAME_anteater_04 = "CITY_NAME_anteater_04";
	public static readonly string CITY_NAME_anteater_05 = "CITY_NAME_anteater_05";
	public static readonly string CITY_NAME_bear_00 = "CITY_NAME_bear_00";
	public static readonly string CITY_NAME_bear_01 = "CITY_NAME_bear_01";
	public static readonly string CITY_NAME_bear_02 = "CITY_NAME_bear_02";
	public static readonly string CITY_NAME_bear_03 = "CITY_NAME_bear_03";
	public static readonly string CITY_NAME_bear_04 = "CITY_NAME_bear_04";
	public static readonly string CITY_NAME_bear_05 = "CITY_NAME_bear_05";
	public static readonly string CITY_NAME_cat_00 = "CITY_NAME_cat_00";
	public static readonly string CITY_NAME_cat_01 = "CITY_NAME_cat_01";
	public static readonly string CITY_NAME_cat_02 = "CITY_NAME_cat_02";
	public static readonly string CITY_NAME_cat_03 = "CITY_NAME_cat_03";
	public static readonly string CITY_NAME_cat_04 = "CITY_NAME_cat_04";
	public static readonly string CITY_NAME_cat_05 = "CITY_NAME_cat_05";
	/// <summary>
	/// poodlevenice is a stem of its own and not poodle plus a suffix. CITY_NAME_poodle_ is still a
	/// prefix of none of these keys, because the next character is v, not a digit.
	/// </summary>
	public static readonly string CITY_NAME_poodlevenice_00 = "CITY_NAME_poodlevenice_00";
	public static readonly string CITY_NAME_poodlevenice_01 = "CITY_NAME_poodlevenice_01";
	public static readonly string CITY_NAME_poodlevenice_02 = "CITY_NAME_poodlevenice_02";
	public static readonly string CITY_NAME_poodlevenice_03 = "CITY_NAME_poodlevenice_03";
	public static readonly string CITY_NAME_poodlevenice_04 = "CITY_NAME_poodlevenice_04";
	public static readonly string CITY_NAME_poodlevenice_05 = "CITY_NAME_poodlevenice_05";
	public static readonly string CITY_NAME_elephant_00 = "CITY_NAME_elephant_00";
	public static readonly string CITY_NAME_elephant_01 = "CITY_NAME_elephant_01";
	public static readonly string CITY_NAME_elephant_02 = "CITY_NAME_elephant_02";
	public static readonly string CITY_NAME_elephant_03 = "CITY_NAME_elephant_03";
	public static readonly string CITY_NAME_elephant_04 = "CITY_NAME_elephant_04";
	public static readonly string CITY_NAME_elephant_05 = "CITY_NAME_elephant_05";
	public static readonly string CITY_NAME_crocodile_00 = "CITY_NAME_crocodile_00";
	public static readonly string CITY_NAME_crocodile_01 = "CITY_NAME_crocodile_01";
	public static readonly string CITY_NAME_crocodile_02 = "CITY_NAME_crocodile_02";
	public static readonly string CITY_NAME_crocodile_03 = "CITY_NAME_crocodile_03";
	public static readonly string CITY_NAME_crocodile_04 = "CITY_NAME_crocodile_04";
	public static readonly string CITY_NAME_crocodile_05 = "CITY_NAME_crocodile_05";
	public static readonly string CITY_NAME_crane_00 = "CITY_NAME_crane_00";
	public static readonly string CITY_NAME_crane_01 = "CITY_NAME_crane_01";
	public static readonly string CITY_NAME_crane_02 = "CITY_NAME_crane_02";
	public static readonly string CITY_NAME_crane_03 = "CITY_NAME_crane_03";
	public static readonly string CITY_NAME_crane_04 = "CITY_NAME_crane_04";
	public static readonly string CITY_NAME_crane_05 = "CITY_NAME_crane_05";
	public static readonly string CITY_NAME_dalmatian_00 = "CITY_NAME_dalmatian_00";
	public static readonly string CITY_NAME_dalmatian_01 = "CITY_NAME_dalmatian_01";
	public static readonly string CITY_NAME_dalmatian_02 = "CITY_NAME_dalmatian_02";
	public static readonly string CITY_NAME_dalmatian_03 = "CITY_NAME_dalmatian_03";
	public static readonly string CITY_NAME_dalmatian_04 = "CITY_NAME_dalmatian_04";
	public static readonly string CITY_NAME_dalmatian_05 = "CITY_NAME_dalmatian_05";
	public static readonly string CITY_NAME_bull_00 = "CITY_NAME_bull_00";
	public static readonly string CITY_NAME_bull_01 = "CITY_NAME_bull_01";
	public static readonly string CITY_NAME_bull_02 = "CITY_NAME_bull_02";
	public static readonly string CITY_NAME_bull_03 = "CITY_NAME_bull_03";
	public static readonly string CITY_NAME_bull_04 = "CITY_NAME_bull_04";
	public static readonly string CITY_NAME_bull_05 = "CITY_NAME_bull_05";
	public static readonly string CITY_NAME_moose_00 = "CITY_NAME_moose_00";
	public static readonly string CITY_NAME_moose_01 = "CITY_NAME_moose_01";
	public static readonly string CITY_NAME_moose_02 = "CITY_NAME_moose_02";
	public static readonly string CITY_NAME_moose_03 = "CITY_NAME_moose_03";
	public static readonly string CITY_NAME_moose_04 = "CITY_NAME_moose_04";
	public static readonly string CITY_NAME_moose_05 = "CITY_NAME_moose_05";
	public static readonly string CITY_NAME_horse_00 = "CITY_NAME_horse_00";
	public static readonly string CITY_NAME_horse_01 = "CITY_NAME_horse_01";
	public static readonly string CITY_NAME_horse_02 = "CITY_NAME_horse_02";
	public static readonly string CITY_NAME_horse_03 = "CITY_NAME_horse_03";
	public static readonly string CITY_NAME_horse_04 = "CITY_NAME_horse_04";
	public static readonly string CITY_NAME_horse_05 = "CITY_NAME_horse_05";
	public static readonly string CITY_NAME_lion_00 = "CITY_NAME_lion_00";
	public static readonly string CITY_NAME_lion_01 = "CITY_NAME_lion_01";
	public static readonly string CITY_NAME_lion_02 = "CITY_NAME_lion_02";
	public static readonly string CITY_NAME_lion_03 = "CITY_NAME_lion_03";
	public static readonly string CITY_NAME_lion_04 = "CITY_NAME_lion_04";
	public static readonly string CITY_NAME_lion_05 = "CITY_NAME_lion_05";
	public static readonly string CITY_NAME_monkey_00 = "CITY_NAME_monkey_00";
	public static readonly string CITY_NAME_monkey_01 = "CITY_NAME_monkey_01";
	public static readonly string CITY_NAME_monkey_02 = "CITY_NAME_monkey_02";
	public static readonly string CITY_NAME_monkey_03 = "CITY_NAME_monkey_03";
	public static readonly string CITY_NAME_monkey_04 = "CITY_NAME_monkey_04";
	public static readonly string CITY_NAME_monkey_05 = "CITY_NAME_monkey_05";
	public static readonly string CITY_NAME_sausagedog_00 = "CITY_NAME_sausagedog_00";
	public static readonly string CITY_NAME_sausagedog_01 = "CITY_NAME_sausagedog_01";
	public static readonly string CITY_NAME_sausagedog_02 = "CITY_NAME_sausagedog_02";
	public static readonly string CITY_NAME_sausagedog_03 = "CITY_NAME_sausagedog_03";
	public static readonly string CITY_NAME_sausagedog_04 = "CITY_NAME_sausagedog_04";
	public static readonly string CITY_NAME_sausagedog_05 = "CITY_NAME_sausagedog_05";
	/// <summary>
	/// bullchicago is a separate stem from bull, in the same way as poodlevenice. A starts-with
	/// test on CITY_NAME_bull matches both sets of six keys.
	/// </summary>
	public static readonly string CITY_NAME_bullchicago_00 = "CITY_NAME_bullchicago_00";
	public static readonly string CITY_NAME_bullchicago_01 = "CITY_NAME_bullchicago_01";
	public static readonly string CITY_NAME_bullchicago_02 = "CITY_NAME_bullchicago_02";
	public static readonly string CITY_NAME_bullchicago_03 = "CITY_NAME_bullchicago_03";
	public static readonly string CITY_NAME_bullchicago_04 = "CITY_NAME_bullchicago_04";
	public static readonly string CITY_NAME_bullchicago_05 = "CITY_NAME_bullchicago_05";
	public static readonly string CITY_NAME_koala_00 = "CITY_NAME_koala_00";
	public static readonly string CITY_NAME_koala_01 = "CITY_NAME_koala_01";
	public static readonly string CITY_NAME_koala_02 = "CITY_NAME_koala_02";
	public static readonly string CITY_NAME_koala_03 = "CITY_NAME_koala_03";
	public static readonly string CITY_NAME_koala_04 = "CITY_NAME_koala_04";
	public static readonly string CITY_NAME_koala_05 = "CITY_NAME_koala_05";
	/// <summary>
	/// An unnumbered teaser key, separate from the seventeen CITY03_ to CITY19_ next_city_teaser
	/// keys. None of them is derived from another.
	/// </summary>
	public static readonly string CITY_next_city_teaser = "CITY_next_city_teaser";
	/// <summary>
	/// The fourteenth and fifteenth FACEBOOK_inbox_ keys, incoming_message and outgoing_message,
	/// far from the other inbox keys.
	/// </summary>
	public static readonly string FACEBOOK_inbox_incoming_message = "FACEBOOK_inbox_incoming_message";
	public static readonly string FACEBOOK_inbox_outgoing_message = "FACEBOOK_inbox_outgoing_message";
	/// <summary>
	/// The third SHOP_extended_lives_ key, after _product and _in_shop far above. A new key can be
	/// appended anywhere in the class, since callers bind to names and nothing here depends on
	/// field position.
	/// </summary>
	public static readonly string SHOP_extended_lives_in_out_of_lives = "SHOP_extended_lives_in_out_of_lives";
}
