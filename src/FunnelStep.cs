/*
 * Defines two enums of numbered steps. FunnelStep gives every member an explicit value, and these
 * values rise from 1000 to 1540 in declaration order with no value repeated.
 * HardCurrencyFunnelStep numbers its members 0 to 7, with None as 0.
 */
namespace fenlevio
{
    /// <summary>
    /// Because each value is explicit, renaming or moving a member keeps its number. A new step
    /// needs an unused number between its neighbours. For example, level2_got_it_match3 was given
    /// 1121 to fit between level2_tapped_play at 1120 and level2_ingame_continue at 1130.
    /// </summary>
    public enum FunnelStep
    {
        loading_0 = 1000,
        loading_100 = 1001,

        /// <summary>
        /// The intro values run from 1005 to 1016 with no gaps, so another frame cannot go between
        /// two existing ones without taking a number outside this run.
        /// </summary>
        intro_start = 1005,
        intro_frame_1 = 1006,
        intro_frame_2 = 1007,
        intro_frame_3 = 1008,
        intro_frame_4 = 1009,
        intro_frame_5 = 1010,
        intro_frame_6 = 1011,
        intro_frame_7 = 1012,
        intro_frame_8 = 1013,
        intro_frame_9 = 1014,
        intro_end = 1015,
        intro_skip = 1016,

        /// <summary>
        /// Values 1020 to 1026 are consecutive, and the level 1 block starts at 1030.
        /// </summary>
        rico_greetings_tap = 1020,
        pigeon_incoming = 1021,
        simon_threat_tap = 1022,
        pigeon_stealing_monument = 1023,
        rico_sounds_serious_tap = 1024,
        pigeon_skip = 1025,
        pockets_greetings_continue = 1026,

        level1_tapped_level = 1030,
        level1_tapped_play = 1040,
        level1_first_shot = 1060,
        level1_second_shot = 1070,
        level1_third_shot = 1080,
        level1_got_it_collect_keys = 1090,
        level1_end_claim = 1100,

        level2_tapped = 1110,
        level2_tapped_play = 1120,
        level2_got_it_match3 = 1121,
        level2_ingame_continue = 1130,
        level2_first_shot = 1140,
        level2_second_shot = 1150,
        level2_third_shot = 1160,
        level2_end_claim = 1190,

        level3_tapped = 1200,
        level3_tapped_play = 1210,
        level3_ingame_continue = 1220,
        level3_got_it_bounce_walls = 1240,
        level3_end_claim = 1250,

        level4_tapped_play = 1260,
        level4_tapped_swap = 1261,
        level4_end_claim = 1270,

        level5_tapped_play = 1280,
        level5_got_it_screw_info = 1281,
        level5_got_it_chain_reaction = 1282,
        level5_end_claim = 1310,

        /// <summary>
        /// This value sits directly after level5_end_claim (1310) and before level6_tapped_play
        /// (1320), so it falls between those two steps in numeric order.
        /// </summary>
        notification_permission = 1311,

        level6_tapped_play = 1320,
        level6_got_it_help_balloon = 1321,
        level6_end_claim = 1330,

        tomatos_resource_bar_popup = 1331,

        safe_tomatos_continue = 1340,

        level7_tapped = 1341,

        food_info_continue = 1350,

        level7_tapped_play = 1360,
        level7_got_it_hit_balloon = 1361,
        level7_end_claim = 1370,

        level8_tapped_play = 1380,
        level8_got_it_use_magnet = 1390,
        level8_end_claim = 1400,

        level9_tapped_play = 1410,
        level9_end_claim = 1420,

        restaurant_info_tapped = 1430,
        restaurant_info_continue = 1440,

        /// <summary>
        /// The level6_2 steps take 1450, 1460 and then 1461 to 1464, and the two restaurant builder
        /// steps share that run of values.
        /// </summary>
        level6_2_tapped = 1450,
        level6_2_stage_info = 1460,
        level6_2_tapped_play = 1461,
        level6_2_end_claim = 1462,

        restaurant_builder_info_tapped = 1463,
        restaurant_build = 1464,

        level10_tapped_play = 1470,
        level10_end_claim = 1480,

        monument_info_continue = 1490,
        monument_tap = 1492,

        bridge_build = 1500,
        companion_intro_info = 1501,
        companion_intro_continue_1 = 1502,
        companion_intro_continue_2 = 1503,

        level11_tapped = 1504,

        level11_tapped_play = 1510,
        level11_got_it_powerup = 1511,
        level11_end_claim = 1520,

        factory_info = 1521,
        factory_tap = 1522,
        factory_tap_show_me = 1523,
        factory_tap_close = 1524,

        level12_tapped_play = 1530,
        level12_end_claim = 1540,
    }

    public enum HardCurrencyFunnelStep
    {
        /// <summary>
        /// None is 0, which is the default value of the enum, so a field that is never assigned
        /// reads as None.
        /// </summary>
        None = 0,
        Show = 1,
        Cancel = 2,
        CoinsButton = 3,
        ChooseProduct = 4,
        NotEnoughCoins = 5,
        Bought = 6,
        WatchVideo = 7
    }
}
