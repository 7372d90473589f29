/*
 * Holds fixed lookup tables that tie cities, themes, buildings, level backgrounds, loading screens
 * and companions together, and derives per-theme subsets of them for the level generator. A city's
 * themes come from cityThemes. Building names carry a two-digit city number after their first four
 * characters, which PrefixToCityId turns into a city id, while background and loading-screen paths
 * begin with the city id before a slash. The per-theme getters filter the flat lists through
 * cityThemes once per theme and keep the result in a ThemeCache, so later calls return the same
 * list object. Companion data lines up with cityIds by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace fenlevio.application
{
    /// <summary>
    /// Provides some prepared lists as data sources for the level generator.
    /// Most asset lists here need to be maintained manually if new assets are added to a city.
    /// </summary>
    public static class GeneratorSourceData
    {
        /// <summary>
        /// Members take the default numbering 0 to 4 in declaration order, so Temperate is 0 and
        /// Tropical is 4. Every table in this class casts the named member rather than writing a
        /// number, so reordering members stays consistent inside this class.
        /// </summary>
        public enum Theme
        {
            Temperate,
            Asian,
            Desert,
            Snow,
            Tropical
        }

        /// <summary>
        /// Lists all five members in declaration order, so index i equals (int)themes[i].
        /// themeNames below is built from this list and shares that order.
        /// </summary>
        public static readonly List<Theme> themes = new List<Theme>
            {Theme.Temperate, Theme.Asian, Theme.Desert, Theme.Snow, Theme.Tropical};

        /// <summary>
        /// ConvertAll calls ToString on each member, giving member names such as "Temperate".
        /// Static initializers run in textual order, so themes must stay declared above this field;
        /// otherwise ConvertAll would run on null and type initialization would fail.
        /// </summary>
        public static readonly List<string> themeNames = themes.ConvertAll(t => t.ToString());

        /// <summary>
        /// Keyed by the theme's int value and read only through GetThemeDependency. Each of the
        /// five named themes has exactly one entry.
        /// </summary>
        private static readonly Dictionary<int, string> themeDependencies = new Dictionary<int, string>
        {
            {(int) Theme.Temperate, "CityTemperate"},
            {(int) Theme.Tropical, "CityTropical"},
            {(int) Theme.Desert, "CityDesert"},
            {(int) Theme.Snow, "CitySnow"},
            {(int) Theme.Asian, "CityAsian"},
        };

        /// <summary>
        /// Gives each theme six map names: the theme's prefix followed by 01 to 06. GetMapsForTheme
        /// hands out these arrays directly.
        /// </summary>
        private static readonly Dictionary<int, string[]> themeMaps = new Dictionary<int, string[]>
        {
            {
                (int) Theme.Temperate, new[]
                {
                    "CityTemperate01",
                    "CityTemperate02",
                    "CityTemperate03",
                    "CityTemperate04",
                    "CityTemperate05",
                    "CityTemperate06"
                }
            },
            {
                (int) Theme.Tropical, new[]
                {
                    "CityTropical01",
                    "CityTropical02",
                    "CityTropical03",
                    "CityTropical04",
                    "CityTropical05",
                    "CityTropical06"
                }
            },
            {
                (int) Theme.Desert, new[]
                {
                    "CityDesert01",
                    "CityDesert02",
                    "CityDesert03",
                    "CityDesert04",
                    "CityDesert05",
                    "CityDesert06"
                }
            },
            {
                (int) Theme.Snow, new[]
                {
                    "CitySnow01",
                    "CitySnow02",
                    "CitySnow03",
                    "CitySnow04",
                    "CitySnow05",
                    "CitySnow06"
                }
            },
            {
                (int) Theme.Asian, new[]
                {
                    "CityAsian01",
                    "CityAsian02",
                    "CityAsian03",
                    "CityAsian04",
                    "CityAsian05",
                    "CityAsian06"
                }
            },
        };

        /// <summary>
        /// Returns the name paired with the theme in themeDependencies; for example, Theme.Snow
        /// gives "CitySnow".
        /// </summary>
        public static string GetThemeDependency(Theme theme)
        {
            // The indexer throws KeyNotFoundException for an int with no entry, such as (Theme)7,
            // instead of returning null. All five named members have an entry.
            return themeDependencies[(int) theme];
        }

        /// <summary>
        /// Returns the stored array itself, not a copy, so a caller that writes into it changes
        /// what every later caller sees.
        /// </summary>
        public static string[] GetMapsForTheme(Theme theme)
        {
            // Follows the same lookup rule as GetThemeDependency: a theme outside the five named
            // members throws KeyNotFoundException.
            return themeMaps[(int) theme];
        }

        /// <summary>
        /// Nineteen ids, each starting with a distinct two-digit number and an underscore.
        /// PrefixToCityId matches on that number, and GetCompanionForCity pairs position i with
        /// companionIds[i], so both the order and the leading digits matter. The first segment of
        /// every background and loading-screen path is looked up as one of these strings exactly.
        /// </summary>
        public static readonly string[] cityIds = new[]
        {
            "01_SF",
            "02_PARIS",
            "03_HK",
            "04_RIO",
            "05_MOSCOW",
            "06_CAIRO",
            "07_VENICE",
            "08_DELHI",
            "09_MIAMI",
            "10_KYOTO",
            "11_NEWYORK",
            "12_BARCELONA",
            "13_VANCOUVER",
            "14_BUENOS_AIRES",
            "15_NAIROBI",
            "16_BANGKOK",
            "17_MUNICH",
            "18_CHICAGO",
            "19_SYDNEY"
        };

        /// <summary>
        /// Gives each city id one or two themes. A city with two, such as 03_HK with Tropical and
        /// Asian, contributes its buildings and screens to both themes' filtered lists. Every
        /// filter reads this table with the indexer, so a city id missing here throws
        /// KeyNotFoundException while a list is being built.
        /// </summary>
        private static readonly Dictionary<string, Theme[]> cityThemes = new Dictionary<string, Theme[]>
        {
            {"01_SF", new[] {Theme.Temperate}},
            {"02_PARIS", new[] {Theme.Temperate}},
            {"03_HK", new[] {Theme.Tropical, Theme.Asian}},
            {"04_RIO", new[] {Theme.Tropical}},
            {"05_MOSCOW", new[] {Theme.Snow}},
            {"06_CAIRO", new[] {Theme.Desert}},
            {"07_VENICE", new[] {Theme.Temperate}},
            {"08_DELHI", new[] {Theme.Tropical, Theme.Desert}},
            {"09_MIAMI", new[] {Theme.Tropical}},
            {"10_KYOTO", new[] {Theme.Asian}},
            {"11_NEWYORK", new[] {Theme.Snow}},
            {"12_BARCELONA", new[] {Theme.Tropical, Theme.Temperate}},
            {"13_VANCOUVER", new[] {Theme.Snow}},
            {"14_BUENOS_AIRES", new[] {Theme.Temperate}},
            {"15_NAIROBI", new[] {Theme.Desert}},
            {"16_BANGKOK", new[] {Theme.Tropical, Theme.Asian}},
            {"17_MUNICH", new[] {Theme.Temperate}},
            {"18_CHICAGO", new[] {Theme.Snow}},
            {"19_SYDNEY", new[] {Theme.Temperate, Theme.Tropical}},
        };

        /// <summary>
        /// Each name starts with CITY and a two-digit city number. GetRestaurantsForTheme reads the
        /// characters at index 4 and 5 to find the city, so new entries must keep that shape.
        /// </summary>
        public static readonly List<string> restaurants = new List<string>
        {
            "CITY19_beach_bar",
            "CITY18_deep_dish_pizza_restaurant",
            "CITY17_pretzel_booth",
            "CITY16_floating_market",
            "CITY15_market_stand",
            "CITY14_grill_cart",
            "CITY13_maple_syrup_pancake_house",
            "CITY12_barcelona_paella_restaurant",
            "CITY11_ny_pizza_restaurant",
            "CITY10_sushi_restaurant",
            "CITY09_slushy_bar",
            "CITY08_curry_stand",
            "CITY07_pizza_restaurant",
            "CITY06_berry_bazaar",
            "CITY05_samowar_restaurant",
            "CITY04_juice_bar",
            "CITY03_dim_sum",
            "CITY03_noodle_shop",
            "CITY02_le_croissant",
            "CITY01_diner_city01",
            "CITY01_ice_cream_parlor",
            "CITY01_burger_joint",
            "CITY01_taqueria_city01",
        };

        /// <summary>
        /// Uses the same naming shape as restaurants. GetMonumentsForTheme keeps this list's order,
        /// so its results run from CITY19 names down to CITY01 names. waterBuildings and
        /// levelBackgroundsByMonument refer to names from this list.
        /// </summary>
        public static readonly List<string> monuments = new List<string>
        {
            "CITY19_luna_park",
            "CITY19_harbour_bridge",
            "CITY19_sydney_opera_house",
            "CITY19_museum_of_contemporary_art",
            "CITY19_sydney_seaplane_terminal",
            "CITY19_sydney_tower",
            "CITY19_government_house",
            "CITY18_willis_tower",
            "CITY18_cloud_gate",
            "CITY18_navy_pier",
            "CITY18_lincoln_park_conservatory",
            "CITY18_subway_stop",
            "CITY18_chicago_theatre",
            "CITY18_wrigley_field",
            "CITY17_munich_cathedral",
            "CITY17_nymphenburg_palace",
            "CITY17_olympic_park",
            "CITY17_angel_of_peace",
            "CITY17_traditional_carriage",
            "CITY17_new_town_hall",
            "CITY17_oktoberfest",
            "CITY16_the_temple_of_dawn",
            "CITY16_grand_palace",
            "CITY16_golden_mount_temple",
            "CITY16_giant_swing",
            "CITY16_bangkok_ferry_station",
            "CITY16_democracy_monument",
            "CITY16_golden_buddha",
            "CITY15_giraffe_manor",
            "CITY15_uhuru_monument",
            "CITY15_jamia_mosque",
            "CITY15_kenyatta_center",
            "CITY15_safari_tour",
            "CITY15_national_museum",
            "CITY15_african_heritage_house",
            "CITY14_casa_rosada",
            "CITY14_obelisk",
            "CITY14_cabildo",
            "CITY14_congress_building",
            "CITY14_bus_station_of_buenos_aires",
            "CITY14_floralis_generica",
            "CITY13_vancouver_maritime_museum",
            "CITY13_vancouver_art_gallery",
            "CITY13_science_world",
            "CITY13_vancouver_lookout",
            "CITY13_seaplane_flight_center",
            "CITY13_cleveland_dam",
            "CITY12_casa_batllo",
            "CITY12_montserrat",
            "CITY12_park_guell",
            "CITY12_sagrada_familia",
            "CITY12_estacio_del_nord",
            "CITY12_cascada_parc_ciutadella",
            "CITY11_statue_of_liberty",
            "CITY11_empire_state_building",
            "CITY11_grand_central",
            "CITY11_chrysler_building",
            "CITY11_brooklyn_bridge",
            "CITY11_united_nations",
            "CITY10_kinkaku_ji",
            "CITY10_ryoan_ji",
            "CITY10_to_ji",
            "CITY10_fushimi_inari",
            "CITY10_rickshaw",
            "CITY10_kiyomizu_dera",
            "CITY09_vizcaya_museum",
            "CITY09_freedom_tower",
            "CITY09_seaquarium",
            "CITY09_little_haiti",
            "CITY09_port",
            "CITY09_ocean_drive",
            "CITY08_chhatarpur_temple",
            "CITY08_lotus_temple",
            "CITY08_humayuns_tomb",
            "CITY08_red_fort",
            "CITY08_bus_stop",
            "CITY08_akshardham",
            "CITY07_santa_maria_della_salute",
            "CITY07_st_marks_tower",
            "CITY07_st_marks_basilica",
            "CITY07_rialto_bridge",
            "CITY07_port",
            "CITY07_aan_rocco",
            "CITY06_pyramids",
            "CITY06_sphinx",
            "CITY06_cairo_tower",
            "CITY06_egyptian_museum",
            "CITY06_oasis_caravanserai",
            "CITY06_alabaster_mosque",
            "CITY05_moscow_university",
            "CITY05_christ_the_savior_cathedral",
            "CITY05_tv_tower",
            "CITY05_st_basils_cathedral",
            "CITY05_transiberian_station",
            "CITY05_worker_farmer_monument",
            "CITY04_rodrigo_lagoon",
            "CITY04_sugar_loaf",
            "CITY04_christ_redeemer",
            "CITY04_metropolitan_cathedral",
            "CITY04_rio_niteroi_bridge",
            "CITY04_maracana_stadium",
            "CITY03_tian_tan_statue",
            "CITY03_victoria_peak",
            "CITY03_bank_of_china",
            "CITY03_nan_lian_garden",
            "CITY03_dragon_ship",
            "CITY03_alley_of_stars",
            "CITY02_eiffel_tower",
            "CITY02_arc_de_triomphe",
            "CITY02_sacre_coeur",
            "CITY02_the_louvre",
            "CITY02_gare_du_lyon",
            "CITY02_notredame",
            "CITY01_golden_gate_bridge",
            "CITY01_palace_of_fiine_arts",
            "CITY01_chinatown_gate",
            "CITY01_alcatraz",
            "CITY01_port_authority",
            "CITY01_coit_tower",
            "CITY01_the_painted_ladies",
            "CITY01_transamerica_tower",
        };

        /// <summary>
        /// Eleven names, each also present in monuments. None of the theme filters in this class
        /// read this list, so these buildings still appear in GetMonumentsForTheme results.
        /// </summary>
        public static readonly List<string> waterBuildings = new List<string>
        {
            "CITY01_golden_gate_bridge",
            "CITY03_dragon_ship",
            "CITY04_rio_niteroi_bridge",
            "CITY07_port",
            "CITY07_rialto_bridge",
            "CITY09_port",
            "CITY11_brooklyn_bridge",
            "CITY13_seaplane_flight_center",
            "CITY16_bangkok_ferry_station",
            "CITY19_harbour_bridge",
            "CITY19_sydney_seaplane_terminal",
        };

        /// <summary>
        /// Values are paths of the form cityId/name. Cities 17 to 19 map all their monuments to one
        /// shared 00_BG path. Not every monument is a key: CITY01_port_authority,
        /// CITY02_gare_du_lyon and CITY03_dragon_ship are among those absent. For those names the
        /// indexer throws KeyNotFoundException, while TryGetValue returns false.
        /// </summary>
        public static readonly Dictionary<string, string> levelBackgroundsByMonument =
            new Dictionary<string, string>
            {
                //City01_SF
                {"CITY01_golden_gate_bridge", "01_SF/01_GoldenGate"},
                {"CITY01_palace_of_fiine_arts", "01_SF/02_FineArts"},
                {"CITY01_chinatown_gate", "01_SF/03_Chinatown"},
                {"CITY01_coit_tower", "01_SF/04_CoitTower"},
                {"CITY01_the_painted_ladies", "01_SF/05_PaintedLadies"},
                {"CITY01_alcatraz", "01_SF/06_Alcatraz"},
                {"CITY01_transamerica_tower", "01_SF/07_Transamerica"},

                //City02_Paris
                {"CITY02_eiffel_tower", "02_PARIS/01_Eiffel"},
                {"CITY02_arc_de_triomphe", "02_PARIS/02_Arc_de_triomphe"},
                {"CITY02_sacre_coeur", "02_PARIS/03_Sacre coeur"},
                {"CITY02_the_louvre", "02_PARIS/04_LeLouvre"},
                {"CITY02_notredame", "02_PARIS/05_Nortre_dame"},

                //City03_HK
                {"CITY03_tian_tan_statue", "03_HK/01_TianTanBuddha"},
                {"CITY03_victoria_peak", "03_HK/02_VictoriaPeak"},
                {"CITY03_bank_of_china", "03_HK/03_BankOfChina"},
                {"CITY03_alley_of_stars", "03_HK/04_AvenueOfStars"},
                {"CITY03_nan_lian_garden", "03_HK/05_NamLianGarden"},

                //City04_Rio
                {"CITY04_rodrigo_lagoon", "04_RIO/01_lagoa"},
                {"CITY04_sugar_loaf", "04_RIO/02_sugarloaf_cablecar"},
                {"CITY04_christ_redeemer", "04_RIO/03_jesus_statue"},
                {"CITY04_metropolitan_cathedral", "04_RIO/04_city_center"},
                {"CITY04_maracana_stadium", "04_RIO/05_maracana"},

                //City05_Moscow
                {"CITY05_moscow_university", "05_MOSCOW/01_moscow_state_university"},
                {"CITY05_christ_the_savior_cathedral", "05_MOSCOW/02_christ_the_saviour_cathedral"},
                {"CITY05_tv_tower", "05_MOSCOW/03_ostankino_TV_tower"},
                {"CITY05_st_basils_cathedral", "05_MOSCOW/04_st_basils_cathedral"},
                {"CITY05_worker_farmer_monument", "05_MOSCOW/05_worker_and_farmer_monument"},

                //City06_Cairo
                {"CITY06_pyramids", "06_CAIRO/01_Pyramids"},
                {"CITY06_sphinx", "06_CAIRO/02_Sphinx"},
                {"CITY06_cairo_tower", "06_CAIRO/03_Cairo_Tower"},
                {"CITY06_egyptian_museum", "06_CAIRO/04_Egyptian_Museum"},
                {"CITY06_alabaster_mosque", "06_CAIRO/05_Muhammad_Ali_Mosque"},

                //City07_Venice
                {"CITY07_santa_maria_della_salute", "07_VENICE/01_della_salute"},
                {"CITY07_st_marks_tower", "07_VENICE/02_st_marks_tower"},
                {"CITY07_st_marks_basilica", "07_VENICE/03_st_marks_cathederal"},
                {"CITY07_rialto_bridge", "07_VENICE/04_rialto_bridge"},
                {"CITY07_aan_rocco", "07_VENICE/05_san_rocco"},

                //City08_Delhi
                {"CITY08_chhatarpur_temple", "08_DELHI/01_chhatarpur_temple"},
                {"CITY08_lotus_temple", "08_DELHI/02_lotus_temple"},
                {"CITY08_humayuns_tomb", "08_DELHI/03_humayuns_tomb"},
                {"CITY08_red_fort", "08_DELHI/04_red_fort"},
                {"CITY08_akshardham", "08_DELHI/05_akshardham"},

                //City09_Miami
                {"CITY09_vizcaya_museum", "09_MIAMI/01_VillaVizcaya"},
                {"CITY09_freedom_tower", "09_MIAMI/02_FreedomTower"},
                {"CITY09_seaquarium", "09_MIAMI/03_Seaquarium"},
                {"CITY09_little_haiti", "09_MIAMI/04_LittleHaiti"},
                {"CITY09_ocean_drive", "09_MIAMI/05_OceanDrive"},

                //City10_Kyoto
                {"CITY10_kinkaku_ji", "10_KYOTO/01_kinkaku-ji"},
                {"CITY10_ryoan_ji", "10_KYOTO/02_ryoan-ji"},
                {"CITY10_to_ji", "10_KYOTO/03_to-ji"},
                {"CITY10_fushimi_inari", "10_KYOTO/04_fushimi-inari"},
                {"CITY10_kiyomizu_dera", "10_KYOTO/05_kiyomizu-dera"},

                //City11_NewYork
                {"CITY11_statue_of_liberty", "11_NEWYORK/01_StatueLiberty"},
                {"CITY11_empire_state_building", "11_NEWYORK/02_EmpireState"},
                {"CITY11_grand_central", "11_NEWYORK/03_GrandCentral"},
                {"CITY11_chrysler_building", "11_NEWYORK/04_ChryslerBuilding"},
                {"CITY11_united_nations", "11_NEWYORK/05_UnitedNations"},

                //City12_Barcelona
                {"CITY12_casa_batllo", "12_BARCELONA/01_CasaBatllo"},
                {"CITY12_montserrat", "12_BARCELONA/02_Montserrat"},
                {"CITY12_park_guell", "12_BARCELONA/03_ParkGuell"},
                {"CITY12_sagrada_familia", "12_BARCELONA/04_SagradaFamilia"},
                {"CITY12_cascada_parc_ciutadella", "12_BARCELONA/05_CascadaCiutadella"},

                //City13_Vancouver
                {"CITY13_vancouver_maritime_museum", "13_VANCOUVER/01_BG"},
                {"CITY13_vancouver_art_gallery", "13_VANCOUVER/02_BG"},
                {"CITY13_science_world", "13_VANCOUVER/03_BG"},
                {"CITY13_vancouver_lookout", "13_VANCOUVER/04_BG"},
                {"CITY13_cleveland_dam", "13_VANCOUVER/05_BG"},

                //City14_Buenos_Aires
                {"CITY14_casa_rosada", "14_BUENOS_AIRES/01_BG"},
                {"CITY14_obelisk", "14_BUENOS_AIRES/02_BG"},
                {"CITY14_cabildo", "14_BUENOS_AIRES/03_BG"},
                {"CITY14_congress_building", "14_BUENOS_AIRES/04_BG"},
                {"CITY14_floralis_generica", "14_BUENOS_AIRES/05_BG"},

                //City15_Nairobi
                {"CITY15_giraffe_manor", "15_NAIROBI/01_BG"},
                {"CITY15_uhuru_monument", "15_NAIROBI/02_BG"},
                {"CITY15_national_museum", "15_NAIROBI/03_BG"},
                {"CITY15_jamia_mosque", "15_NAIROBI/04_BG"},
                {"CITY15_kenyatta_center", "15_NAIROBI/05_BG"},
                {"CITY15_african_heritage_house", "15_NAIROBI/06_BG"},

                //City16_Bangkok
                {"CITY16_the_temple_of_dawn", "16_BANGKOK/01_BG"},
                {"CITY16_grand_palace", "16_BANGKOK/02_BG"},
                {"CITY16_democracy_monument", "16_BANGKOK/03_BG"},
                {"CITY16_golden_mount_temple", "16_BANGKOK/04_BG"},
                {"CITY16_giant_swing", "16_BANGKOK/05_BG"},
                {"CITY16_golden_buddha", "16_BANGKOK/06_BG"},

                //City17_Munich
                {"CITY17_munich_cathedral", "17_MUNICH/00_BG"},
                {"CITY17_nymphenburg_palace", "17_MUNICH/00_BG"},
                {"CITY17_new_town_hall", "17_MUNICH/00_BG"},
                {"CITY17_olympic_park", "17_MUNICH/00_BG"},
                {"CITY17_angel_of_peace", "17_MUNICH/00_BG"},
                {"CITY17_oktoberfest", "17_MUNICH/00_BG"},

                //City18_Chicago
                {"CITY18_willis_tower", "18_CHICAGO/00_BG"},
                {"CITY18_cloud_gate", "18_CHICAGO/00_BG"},
                {"CITY18_chicago_theatre", "18_CHICAGO/00_BG"},
                {"CITY18_navy_pier", "18_CHICAGO/00_BG"},
                {"CITY18_lincoln_park_conservatory", "18_CHICAGO/00_BG"},
                {"CITY18_wrigley_field", "18_CHICAGO/00_BG"},

                //City19_Sydney
                {"CITY19_luna_park", "19_SYDNEY/00_BG"},
                {"CITY19_harbour_bridge", "19_SYDNEY/00_BG"},
                {"CITY19_sydney_tower", "19_SYDNEY/00_BG"},
                {"CITY19_sydney_opera_house", "19_SYDNEY/00_BG"},
                {"CITY19_museum_of_contemporary_art", "19_SYDNEY/00_BG"},
                {"CITY19_government_house", "19_SYDNEY/00_BG"},
            };

        /// <summary>
        /// Backgrounds not tied to a monument, one per city from 01 to 16.
        /// GetLevelBackgroundsForTheme filters them by the city id before the slash. No entry
        /// starts with 17_MUNICH, 18_CHICAGO or 19_SYDNEY, so those cities add nothing to that
        /// method's results.
        /// </summary>
        public static readonly List<string> nonMonumentLevelBackgrounds = new List<string>
        {
            "01_SF/00_BeforeFirst",
            "02_PARIS/00_BeforeFirst",
            "03_HK/00_BeforeFirst",
            "04_RIO/00_before_lagoa",
            "05_MOSCOW/00_before_moscow_state_university",
            "06_CAIRO/00_before_pyramids",
            "07_VENICE/00_before_first",
            "08_DELHI/00_before_first",
            "09_MIAMI/00_BeforeFirst",
            "10_KYOTO/00_before_first",
            "11_NEWYORK/00_BeforeFirst",
            "12_BARCELONA/00_BeforeFirst",
            "13_VANCOUVER/00_BG",
            "14_BUENOS_AIRES/00_BG",
            "15_NAIROBI/00_BG",
            "16_BANGKOK/00_BG"
        };

        /// <summary>
        /// Forty paths: two per city and four for 02_PARIS. Some are also claimed by companions in
        /// companionToLoadingScreens. GetThemeLoadingScreensWithoutCompanions removes those, plus
        /// 01_SF/Loading_01, before testing the theme.
        /// </summary>
        public static readonly List<string> loadingScreens = new List<string>
        {
            "01_SF/Loading_01",
            "01_SF/Loading_02",
            "02_PARIS/Loading_01",
            "02_PARIS/Loading_02",
            "02_PARIS/Loading_03",
            "02_PARIS/Loading_04",
            "03_HK/Loading_01",
            "03_HK/Loading_02",
            "04_RIO/Loading_01",
            "04_RIO/Loading_02",
            "05_MOSCOW/Loading_01",
            "05_MOSCOW/Loading_02",
            "06_CAIRO/Loading_01",
            "06_CAIRO/Loading_02",
            "07_VENICE/Loading_01",
            "07_VENICE/Loading_02",
            "08_DELHI/Loading_01",
            "08_DELHI/Loading_02",
            "09_MIAMI/Loading_01",
            "09_MIAMI/Loading_02",
            "10_KYOTO/Loading_01",
            "10_KYOTO/Loading_02",
            "11_NEWYORK/Loading_01",
            "11_NEWYORK/Loading_02",
            "12_BARCELONA/Loading_01",
            "12_BARCELONA/Loading_02",
            "13_VANCOUVER/Loading_01",
            "13_VANCOUVER/Loading_02",
            "14_BUENOS_AIRES/Loading_01",
            "14_BUENOS_AIRES/Loading_02",
            "15_NAIROBI/Loading_01",
            "15_NAIROBI/Loading_02",
            "16_BANGKOK/Loading_01",
            "16_BANGKOK/Loading_02",
            "17_MUNICH/Loading_01",
            "17_MUNICH/Loading_02",
            "18_CHICAGO/Loading_01",
            "18_CHICAGO/Loading_02",
            "19_SYDNEY/Loading_01",
            "19_SYDNEY/Loading_02"
        };

        /// <summary>
        /// Maps monument and restaurant names to a single Theme. The table is not derived from
        /// cityThemes and differs from it for two-theme cities. For example, CITY03 buildings map
        /// to Asian here, yet GetMonumentsForTheme(Theme.Tropical) also returns them because 03_HK
        /// lists Tropical as well.
        /// </summary>
        public static readonly Dictionary<string, Theme> buildingToThemeAssetBundle = new Dictionary<string, Theme>
        {
            {"CITY19_luna_park", Theme.Tropical},
            {"CITY19_harbour_bridge", Theme.Tropical},
            {"CITY19_sydney_opera_house", Theme.Tropical},
            {"CITY19_museum_of_contemporary_art", Theme.Tropical},
            {"CITY19_sydney_seaplane_terminal", Theme.Tropical},
            {"CITY19_sydney_tower", Theme.Tropical},
            {"CITY19_government_house", Theme.Tropical},
            {"CITY18_willis_tower", Theme.Snow},
            {"CITY18_cloud_gate", Theme.Snow},
            {"CITY18_navy_pier", Theme.Snow},
            {"CITY18_lincoln_park_conservatory", Theme.Snow},
            {"CITY18_subway_stop", Theme.Snow},
            {"CITY18_chicago_theatre", Theme.Snow},
            {"CITY18_wrigley_field", Theme.Snow},
            {"CITY17_munich_cathedral", Theme.Temperate},
            {"CITY17_nymphenburg_palace", Theme.Temperate},
            {"CITY17_olympic_park", Theme.Temperate},
            {"CITY17_angel_of_peace", Theme.Temperate},
            {"CITY17_traditional_carriage", Theme.Temperate},
            {"CITY17_new_town_hall", Theme.Temperate},
            {"CITY17_oktoberfest", Theme.Temperate},
            {"CITY16_the_temple_of_dawn", Theme.Asian},
            {"CITY16_grand_palace", Theme.Asian},
            {"CITY16_golden_mount_temple", Theme.Asian},
            {"CITY16_giant_swing", Theme.Asian},
            {"CITY16_bangkok_ferry_station", Theme.Asian},
            {"CITY16_democracy_monument", Theme.Asian},
            {"CITY16_golden_buddha", Theme.Asian},
            {"CITY15_giraffe_manor", Theme.Desert},
            {"CITY15_uhuru_monument", Theme.Desert},
            {"CITY15_jamia_mosque", Theme.Desert},
            {"CITY15_kenyatta_center", Theme.Desert},
            {"CITY15_safari_tour", Theme.Desert},
            {"CITY15_national_museum", Theme.Desert},
            {"CITY15_african_heritage_house", Theme.Desert},
            {"CITY14_casa_rosada", Theme.Temperate},
            {"CITY14_obelisk", Theme.Temperate},
            {"CITY14_cabildo", Theme.Temperate},
            {"CITY14_congress_building", Theme.Temperate},
            {"CITY14_bus_station_of_buenos_aires", Theme.Temperate},
            {"CITY14_floralis_generica", Theme.Temperate},
            {"CITY13_vancouver_maritime_museum", Theme.Snow},
            {"CITY13_vancouver_art_gallery", Theme.Snow},
            {"CITY13_science_world", Theme.Snow},
            {"CITY13_vancouver_lookout", Theme.Snow},
            {"CITY13_seaplane_flight_center", Theme.Snow},
            {"CITY13_cleveland_dam", Theme.Snow},
            {"CITY12_casa_batllo", Theme.Tropical},
            {"CITY12_montserrat", Theme.Tropical},
            {"CITY12_park_guell", Theme.Tropical},
            {"CITY12_sagrada_familia", Theme.Tropical},
            {"CITY12_estacio_del_nord", Theme.Tropical},
            {"CITY12_cascada_parc_ciutadella", Theme.Tropical},
            {"CITY11_statue_of_liberty", Theme.Snow},
            {"CITY11_empire_state_building", Theme.Snow},
            {"CITY11_grand_central", Theme.Snow},
            {"CITY11_chrysler_building", Theme.Snow},
            {"CITY11_brooklyn_bridge", Theme.Snow},
            {"CITY11_united_nations", Theme.Snow},
            {"CITY10_kinkaku_ji", Theme.Asian},
            {"CITY10_ryoan_ji", Theme.Asian},
            {"CITY10_to_ji", Theme.Asian},
            {"CITY10_fushimi_inari", Theme.Asian},
            {"CITY10_rickshaw", Theme.Asian},
            {"CITY10_kiyomizu_dera", Theme.Asian},
            {"CITY09_vizcaya_museum", Theme.Tropical},
            {"CITY09_freedom_tower", Theme.Tropical},
            {"CITY09_seaquarium", Theme.Tropical},
            {"CITY09_little_haiti", Theme.Tropical},
            {"CITY09_port", Theme.Tropical},
            {"CITY09_ocean_drive", Theme.Tropical},
            {"CITY08_chhatarpur_temple", Theme.Desert},
            {"CITY08_lotus_temple", Theme.Desert},
            {"CITY08_humayuns_tomb", Theme.Desert},
            {"CITY08_red_fort", Theme.Desert},
            {"CITY08_bus_stop", Theme.Desert},
            {"CITY08_akshardham", Theme.Desert},
            {"CITY07_santa_maria_della_salute", Theme.Temperate},
            {"CITY07_st_marks_tower", Theme.Temperate},
            {"CITY07_st_marks_basilica", Theme.Temperate},
            {"CITY07_rialto_bridge", Theme.Temperate},
            {"CITY07_port", Theme.Temperate},
            {"CITY07_aan_rocco", Theme.Temperate},
            {"CITY06_pyramids", Theme.Desert},
            {"CITY06_sphinx", Theme.Desert},
            {"CITY06_cairo_tower", Theme.Desert},
            {"CITY06_egyptian_museum", Theme.Desert},
            {"CITY06_oasis_caravanserai", Theme.Desert},
            {"CITY06_alabaster_mosque", Theme.Desert},
            {"CITY05_moscow_university", Theme.Snow},
            {"CITY05_christ_the_savior_cathedral", Theme.Snow},
            {"CITY05_tv_tower", Theme.Snow},
            {"CITY05_st_basils_cathedral", Theme.Snow},
            {"CITY05_transiberian_station", Theme.Snow},
            {"CITY05_worker_farmer_monument", Theme.Snow},
            {"CITY04_rodrigo_lagoon", Theme.Tropical},
            {"CITY04_sugar_loaf", Theme.Tropical},
            {"CITY04_christ_redeemer", Theme.Tropical},
            {"CITY04_metropolitan_cathedral", Theme.Tropical},
            {"CITY04_rio_niteroi_bridge", Theme.Tropical},
            {"CITY04_maracana_stadium", Theme.Tropical},
            {"CITY03_tian_tan_statue", Theme.Asian},
            {"CITY03_victoria_peak", Theme.Asian},
            {"CITY03_bank_of_china", Theme.Asian},
            {"CITY03_nan_lian_garden", Theme.Asian},
            {"CITY03_dragon_ship", Theme.Asian},
            {"CITY03_alley_of_stars", Theme.Asian},
            {"CITY02_eiffel_tower", Theme.Temperate},
            {"CITY02_arc_de_triomphe", Theme.Temperate},
            {"CITY02_sacre_coeur", Theme.Temperate},
            {"CITY02_the_louvre", Theme.Temperate},
            {"CITY02_gare_du_lyon", Theme.Temperate},
            {"CITY02_notredame", Theme.Temperate},
            {"CITY01_golden_gate_bridge", Theme.Temperate},
            {"CITY01_palace_of_fiine_arts", Theme.Temperate},
            {"CITY01_chinatown_gate", Theme.Temperate},
            {"CITY01_alcatraz", Theme.Temperate},
            {"CITY01_port_authority", Theme.Temperate},
            {"CITY01_coit_tower", Theme.Temperate},
            {"CITY01_the_painted_ladies", Theme.Temperate},
            {"CITY01_transamerica_tower", Theme.Temperate},
            {"CITY19_beach_bar", Theme.Tropical},
            {"CITY18_deep_dish_pizza_restaurant", Theme.Snow},
            {"CITY17_pretzel_booth", Theme.Temperate},
            {"CITY16_floating_market", Theme.Asian},
            {"CITY15_market_stand", Theme.Desert},
            {"CITY14_grill_cart", Theme.Temperate},
            {"CITY13_maple_syrup_pancake_house", Theme.Snow},
            {"CITY12_barcelona_paella_restaurant", Theme.Tropical},
            {"CITY11_ny_pizza_restaurant", Theme.Snow},
            {"CITY10_sushi_restaurant", Theme.Asian},
            {"CITY09_slushy_bar", Theme.Tropical},
            {"CITY08_curry_stand", Theme.Desert},
            {"CITY07_pizza_restaurant", Theme.Temperate},
            {"CITY06_berry_bazaar", Theme.Desert},
            {"CITY05_samowar_restaurant", Theme.Snow},
            {"CITY04_juice_bar", Theme.Tropical},
            {"CITY03_dim_sum", Theme.Asian},
            {"CITY03_noodle_shop", Theme.Asian},
            {"CITY02_le_croissant", Theme.Temperate},
            {"CITY01_diner_city01", Theme.Temperate},
            {"CITY01_ice_cream_parlor", Theme.Temperate},
            {"CITY01_burger_joint", Theme.Temperate},
            {"CITY01_taqueria_city01", Theme.Temperate},
        };

        /// <summary>
        /// Nineteen ids whose positions match cityIds, so "SeaLion" at index 0 pairs with "01_SF"
        /// and "KoalaGameplay" at index 18 pairs with "19_SYDNEY". The per-theme companion lists
        /// further down copy entries by index. Because static initializers run in textual order,
        /// this array must stay declared above them; otherwise they would index into null during
        /// type initialization.
        /// </summary>
        public static readonly string[] companionIds = new[]
        {
            "SeaLion",
            "Poodle",
            "PandaGameplay",
            "AnteaterGameplay",
            "BearGameplay",
            "CatGameplay",
            "PoodleVeniceGameplay",
            "ElephantGameplay",
            "Crocodile",
            "CraneGameplay",
            "DalmationGameplay",
            "BullGameplay",
            "MooseGameplay",
            "HorseGameplay",
            "LionGameplay",
            "MonkeyGameplay",
            "DachshundGameplay",
            "BrownBullGameplay",
            "KoalaGameplay"
        };

        /// <summary>
        /// Keys are the exact strings from companionIds, so renaming a companion id means changing
        /// its key here too. A mismatch shows up only as KeyNotFoundException when the indexer is
        /// used. Each value holds six LocaKeys constants with suffixes 00 to 05.
        /// </summary>
        public static readonly Dictionary<string, string[]> companionToCityNames = new Dictionary<string, string[]>
        {
            {
                "SeaLion", new[]
                {
                    LocaKeys.CITY_NAME_sealion_00,
                    LocaKeys.CITY_NAME_sealion_01,
                    LocaKeys.CITY_NAME_sealion_02,
                    LocaKeys.CITY_NAME_sealion_03,
                    LocaKeys.CITY_NAME_sealion_04,
                    LocaKeys.CITY_NAME_sealion_05
                }
            },
            {
                "Poodle", new[]
                {
                    LocaKeys.CITY_NAME_poodle_00,
                    LocaKeys.CITY_NAME_poodle_01,
                    LocaKeys.CITY_NAME_poodle_02,
                    LocaKeys.CITY_NAME_poodle_03,
                    LocaKeys.CITY_NAME_poodle_04,
                    LocaKeys.CITY_NAME_poodle_05
                }
            },
            {
                "PandaGameplay", new[]
                {
                    LocaKeys.CITY_NAME_panda_00,
                    LocaKeys.CITY_NAME_panda_01,
                    LocaKeys.CITY_NAME_panda_02,
                    LocaKeys.CITY_NAME_panda_03,
                    LocaKeys.CITY_NAME_panda_04,
                    LocaKeys.CITY_NAME_panda_05
                }
            },
            {
                "AnteaterGameplay", new[]
                {
                    LocaKeys.CITY_NAME_anteater_00,
                    LocaKeys.CITY_NAME_anteater_01,
                    LocaKeys.CITY_NAME_anteater_02,
                    LocaKeys.CITY_NAME_anteater_03,
                    LocaKeys.CITY_NAME_anteater_04,
                    LocaKeys.CITY_NAME_anteater_05
                }
            },
            {
                "BearGameplay", new[]
                {
                    LocaKeys.CITY_NAME_bear_00,
                    LocaKeys.CITY_NAME_bear_01,
                    LocaKeys.CITY_NAME_bear_02,
                    LocaKeys.CITY_NAME_bear_03,
                    LocaKeys.CITY_NAME_bear_04,
                    LocaKeys.CITY_NAME_bear_05
                }
            },
            {
                "CatGameplay", new[]
                {
                    LocaKeys.CITY_NAME_cat_00,
                    LocaKeys.CITY_NAME_cat_01,
                    LocaKeys.CITY_NAME_cat_02,
                    LocaKeys.CITY_NAME_cat_03,
                    LocaKeys.CITY_NAME_cat_04,
                    LocaKeys.CITY_NAME_cat_05
                }
            },
            {
                "PoodleVeniceGameplay", new[]
                {
                    LocaKeys.CITY_NAME_poodlevenice_00,
                    LocaKeys.CITY_NAME_poodlevenice_01,
                    LocaKeys.CITY_NAME_poodlevenice_02,
                    LocaKeys.CITY_NAME_poodlevenice_03,
                    LocaKeys.CITY_NAME_poodlevenice_04,
                    LocaKeys.CITY_NAME_poodlevenice_05
                }
            },
            {
                "ElephantGameplay", new[]
                {
                    LocaKeys.CITY_NAME_elephant_00,
                    LocaKeys.CITY_NAME_elephant_01,
                    LocaKeys.CITY_NAME_elephant_02,
                    LocaKeys.CITY_NAME_elephant_03,
                    LocaKeys.CITY_NAME_elephant_04,
                    LocaKeys.CITY_NAME_elephant_05
                }
            },
            {
                "Crocodile", new[]
                {
                    LocaKeys.CITY_NAME_crocodile_00,
                    LocaKeys.CITY_NAME_crocodile_01,
                    LocaKeys.CITY_NAME_crocodile_02,
                    LocaKeys.CITY_NAME_crocodile_03,
                    LocaKeys.CITY_NAME_crocodile_04,
                    LocaKeys.CITY_NAME_crocodile_05
                }
            },
            {
                "CraneGameplay", new[]
                {
                    LocaKeys.CITY_NAME_crane_00,
                    LocaKeys.CITY_NAME_crane_01,
                    LocaKeys.CITY_NAME_crane_02,
                    LocaKeys.CITY_NAME_crane_03,
                    LocaKeys.CITY_NAME_crane_04,
                    LocaKeys.CITY_NAME_crane_05
                }
            },
            {
                "DalmationGameplay", new[]
                {
                    LocaKeys.CITY_NAME_dalmatian_00,
                    LocaKeys.CITY_NAME_dalmatian_01,
                    LocaKeys.CITY_NAME_dalmatian_02,
                    LocaKeys.CITY_NAME_dalmatian_03,
                    LocaKeys.CITY_NAME_dalmatian_04,
                    LocaKeys.CITY_NAME_dalmatian_05
                }
            },
            {
                "BullGameplay", new[]
                {
                    LocaKeys.CITY_NAME_bull_00,
                    LocaKeys.CITY_NAME_bull_01,
                    LocaKeys.CITY_NAME_bull_02,
                    LocaKeys.CITY_NAME_bull_03,
                    LocaKeys.CITY_NAME_bull_04,
                    LocaKeys.CITY_NAME_bull_05
                }
            },
            {
                "MooseGameplay", new[]
                {
                    LocaKeys.CITY_NAME_moose_00,
                    LocaKeys.CITY_NAME_moose_01,
                    LocaKeys.CITY_NAME_moose_02,
                    LocaKeys.CITY_NAME_moose_03,
                    LocaKeys.CITY_NAME_moose_04,
                    LocaKeys.CITY_NAME_moose_05
                }
            },
            {
                "HorseGameplay", new[]
                {
                    LocaKeys.CITY_NAME_horse_00,
                    LocaKeys.CITY_NAME_horse_01,
                    LocaKeys.CITY_NAME_horse_02,
                    LocaKeys.CITY_NAME_horse_03,
                    LocaKeys.CITY_NAME_horse_04,
                    LocaKeys.CITY_NAME_horse_05
                }
            },
            {
                "LionGameplay", new[]
                {
                    LocaKeys.CITY_NAME_lion_00,
                    LocaKeys.CITY_NAME_lion_01,
                    LocaKeys.CITY_NAME_lion_02,
                    LocaKeys.CITY_NAME_lion_03,
                    LocaKeys.CITY_NAME_lion_04,
                    LocaKeys.CITY_NAME_lion_05
                }
            },
            {
                "MonkeyGameplay", new[]
                {
                    LocaKeys.CITY_NAME_monkey_00,
                    LocaKeys.CITY_NAME_monkey_01,
                    LocaKeys.CITY_NAME_monkey_02,
                    LocaKeys.CITY_NAME_monkey_03,
                    LocaKeys.CITY_NAME_monkey_04,
                    LocaKeys.CITY_NAME_monkey_05
                }
            },
            {
                "DachshundGameplay", new[]
                {
                    LocaKeys.CITY_NAME_sausagedog_00,
                    LocaKeys.CITY_NAME_sausagedog_01,
                    LocaKeys.CITY_NAME_sausagedog_02,
                    LocaKeys.CITY_NAME_sausagedog_03,
                    LocaKeys.CITY_NAME_sausagedog_04,
                    LocaKeys.CITY_NAME_sausagedog_05
                }
            },
            {
                "BrownBullGameplay", new[]
                {
                    LocaKeys.CITY_NAME_bullchicago_00,
                    LocaKeys.CITY_NAME_bullchicago_01,
                    LocaKeys.CITY_NAME_bullchicago_02,
                    LocaKeys.CITY_NAME_bullchicago_03,
                    LocaKeys.CITY_NAME_bullchicago_04,
                    LocaKeys.CITY_NAME_bullchicago_05
                }
            },
            {
                "KoalaGameplay", new[]
                {
                    LocaKeys.CITY_NAME_koala_00,
                    LocaKeys.CITY_NAME_koala_01,
                    LocaKeys.CITY_NAME_koala_02,
                    LocaKeys.CITY_NAME_koala_03,
                    LocaKeys.CITY_NAME_koala_04,
                    LocaKeys.CITY_NAME_koala_05
                }
            }
        };

        /// <summary>
        /// Lists each companion's loading screens, one or two per companion, all taken from
        /// loadingScreens. GetCompanionLoadingScreens reads this table, and
        /// _companionLoadingScreens below repeats the same paths as a flat list.
        /// </summary>
        public static readonly Dictionary<string, string[]> companionToLoadingScreens = new Dictionary<string, string[]>
        {
            {
                "SeaLion",
                new[] {"01_SF/Loading_02"}
            },
            {
                "Poodle",
                new[]
                {
                    "02_PARIS/Loading_03",
                    "02_PARIS/Loading_04"
                }
            },
            {
                "PandaGameplay",
                new[] {"03_HK/Loading_02"}
            },
            {
                "AnteaterGameplay",
                new[] {"04_RIO/Loading_02"}
            },
            {
                "BearGameplay",
                new[] {"05_MOSCOW/Loading_01"}
            },
            {
                "CatGameplay",
                new[] {"06_CAIRO/Loading_01"}
            },
            {
                "PoodleVeniceGameplay",
                new[]
                {
                    "07_VENICE/Loading_01",
                    "07_VENICE/Loading_02"
                }
            },
            {
                "ElephantGameplay",
                new[] {"08_DELHI/Loading_02"}
            },
            {
                "Crocodile",
                new[]
                {
                    "09_MIAMI/Loading_01",
                    "09_MIAMI/Loading_02"
                }
            },
            {
                "CraneGameplay",
                new[] {"10_KYOTO/Loading_01"}
            },
            {
                "DalmationGameplay",
                new[] {"11_NEWYORK/Loading_01"}
            },
            {
                "BullGameplay",
                new[] {"12_BARCELONA/Loading_01"}
            },
            {
                "MooseGameplay",
                new[] {"13_VANCOUVER/Loading_01"}
            },
            {
                "HorseGameplay",
                new[] {"14_BUENOS_AIRES/Loading_01"}
            },
            {
                "LionGameplay",
                new[] {"15_NAIROBI/Loading_02"}
            },
            {
                "MonkeyGameplay",
                new[] {"16_BANGKOK/Loading_02"}
            },
            {
                "DachshundGameplay",
                new[]
                {
                    "17_MUNICH/Loading_01",
                    "17_MUNICH/Loading_02"
                }
            },
            {
                "BrownBullGameplay",
                new[] {"18_CHICAGO/Loading_02"}
            },
            {
                "KoalaGameplay",
                new[] {"19_SYDNEY/Loading_01"}
            }
        };

        /// <summary>
        /// Holds all 23 values of companionToLoadingScreens in one flat list. The theme filter
        /// drops a screen when List.Contains finds it here. The trailing comments name the
        /// companion that owns each group.
        /// </summary>
        private static readonly List<string> _companionLoadingScreens = new List<string>
        {
            "01_SF/Loading_02", // SeaLion

            "02_PARIS/Loading_03",
            "02_PARIS/Loading_04", // Poodle

            "03_HK/Loading_02", // PandaGameplay

            "04_RIO/Loading_02", // AnteaterGameplay

            "05_MOSCOW/Loading_01", // BearGameplay

            "06_CAIRO/Loading_01", // CatGameplay

            "07_VENICE/Loading_01",
            "07_VENICE/Loading_02", // PoodleVeniceGameplay

            "08_DELHI/Loading_02", // ElephantGameplay

            "09_MIAMI/Loading_01",
            "09_MIAMI/Loading_02", // Crocodile

            "10_KYOTO/Loading_01", // CraneGameplay

            "11_NEWYORK/Loading_01", // DalmationGameplay

            "12_BARCELONA/Loading_01", // Bull

            "13_VANCOUVER/Loading_01", // Moose

            "14_BUENOS_AIRES/Loading_01", // HorseGameplay

            "15_NAIROBI/Loading_02", // LionGameplay

            "16_BANGKOK/Loading_02", // MonkeyGameplay

            "17_MUNICH/Loading_01",
            "17_MUNICH/Loading_02", // Dachshund

            "18_CHICAGO/Loading_02", // BrownBull

            "19_SYDNEY/Loading_01" // Koala
        };

        /// <summary>
        /// Holds one monument list per theme, filled the first time GetMonumentsForTheme runs for
        /// that theme.
        /// </summary>
        private static ThemeCache<List<string>> _monumentsForThemeCache = new ThemeCache<List<string>>();

        /// <summary>
        /// Builds the list on the first call for a theme and caches it. Every later call for that
        /// theme gets the same List object, so a caller that adds or removes entries changes the
        /// result for all other callers.
        /// </summary>
        public static List<string> GetMonumentsForTheme(Theme theme)
        {
            return _monumentsForThemeCache.Get(theme, GetMonumentsForThemeInternal);
        }

        /// <summary>
        /// Keeps each monument whose city, found through PrefixToCityId, has the requested theme in
        /// cityThemes. For Theme.Asian the cities are 03_HK, 10_KYOTO and 16_BANGKOK. That gives 7
        /// CITY16 names, then 6 CITY10 names, then 6 CITY03 names: 19 in total, in monuments order.
        /// </summary>
        private static List<string> GetMonumentsForThemeInternal(Theme theme)
        {
            return monuments.FindAll(s =>
            {
                // If PrefixToCityId cannot resolve a name, it logs an error and returns 01_SF,
                // whose only theme is Temperate. Such a name is then kept for Temperate and
                // dropped for the other four themes.
                string cityId = PrefixToCityId(s);
                // Runs Contains over a one- or two-element array. PrefixToCityId only returns
                // values from cityIds, and every one of those is a key in cityThemes, so this
                // indexer finds its entry.
                return cityThemes[cityId].Contains(theme);
            });
        }

        /// <summary>
        /// Per-theme cache for GetRestaurantsForTheme, with the same sharing rule as the monument
        /// cache.
        /// </summary>
        private static readonly ThemeCache<List<string>> _restaurantsForThemeCache = new ThemeCache<List<string>>();

        /// <summary>
        /// For example, Theme.Desert selects cities 06_CAIRO, 08_DELHI and 15_NAIROBI. That yields
        /// CITY15_market_stand, CITY08_curry_stand and CITY06_berry_bazaar, in restaurants order.
        /// </summary>
        public static List<string> GetRestaurantsForTheme(Theme theme)
        {
            return _restaurantsForThemeCache.Get(theme, GetRestaurantsForThemeInternal);
        }

        /// <summary>
        /// Applies the same filter as GetMonumentsForThemeInternal to restaurants. Two-theme cities
        /// count for both themes, so CITY03_dim_sum and CITY03_noodle_shop appear for Tropical as
        /// well as Asian.
        /// </summary>
        private static List<string> GetRestaurantsForThemeInternal(Theme theme)
        {
            return restaurants.FindAll(s =>
            {
                string cityId = PrefixToCityId(s);
                return cityThemes[cityId].Contains(theme);
            });
        }


        /// <summary>
        /// Per-theme cache for GetLevelBackgroundsForTheme.
        /// </summary>
        private static readonly ThemeCache<List<string>> _backgroundsForThemeCache = new ThemeCache<List<string>>();

        /// <summary>
        /// Returns only entries of nonMonumentLevelBackgrounds. Monument backgrounds come from
        /// levelBackgroundsByMonument, which this method does not read.
        /// </summary>
        public static List<string> GetLevelBackgroundsForTheme(Theme theme)
        {
            return _backgroundsForThemeCache.Get(theme, GetLevelBackgroundsForThemeInternal);
        }

        /// <summary>
        /// For example, Theme.Snow selects cities 05_MOSCOW, 11_NEWYORK, 13_VANCOUVER and
        /// 18_CHICAGO. Only three paths come out: the Moscow, New York and Vancouver entries.
        /// Chicago contributes none because no entry starts with 18_CHICAGO.
        /// </summary>
        private static List<string> GetLevelBackgroundsForThemeInternal(Theme theme)
        {
            return nonMonumentLevelBackgrounds.FindAll(s =>
            {
                // The city id is the text before the first slash. Unlike the building filters, it
                // is used directly, with no PrefixToCityId fallback.
                string[] split = s.Split('/');
                string cityId = split[0];
                // A path whose first segment is not a cityThemes key makes this indexer throw
                // KeyNotFoundException. The exception leaves ThemeCache.Get before anything is
                // stored, so the next call for that theme tries again.
                return cityThemes[cityId].Contains(theme);
            });
        }

        /// <summary>
        /// Returns the stored array, not a copy; for example, "Poodle" gives 02_PARIS/Loading_03
        /// and 02_PARIS/Loading_04. An id that is not a key throws KeyNotFoundException.
        /// </summary>
        public static string[] GetCompanionLoadingScreens(string companionId)
        {
            return companionToLoadingScreens[companionId];
        }

        /// <summary>
        /// Per-theme cache for GetThemeLoadingScreensWithoutCompanions.
        /// </summary>
        private static readonly ThemeCache<List<string>> _nonCompanionLoadingScreensForThemeCache =
            new ThemeCache<List<string>>();

        /// <summary>
        /// Gives the generic loading screens for a theme. For Theme.Temperate, five remain:
        /// 02_PARIS/Loading_01, 02_PARIS/Loading_02, 12_BARCELONA/Loading_02,
        /// 14_BUENOS_AIRES/Loading_02 and 19_SYDNEY/Loading_02. 01_SF, 07_VENICE and 17_MUNICH
        /// contribute nothing, because each of their screens is excluded.
        /// </summary>
        public static List<string> GetThemeLoadingScreensWithoutCompanions(Theme theme)
        {
            return _nonCompanionLoadingScreensForThemeCache.Get(theme, GetThemeLoadingScreensWithoutCompanionsInternal);
        }

        private static List<string> GetThemeLoadingScreensWithoutCompanionsInternal(Theme theme)
        {
            // The lambda checks in order. Companion screens are dropped first, then the single
            // path 01_SF/Loading_01, and only then is the theme tested. An excluded path is
            // therefore never kept, even when its city has the theme.
            List<string> retVal = loadingScreens.FindAll(s =>
            {
                // _companionLoadingScreens is a separate hand-kept list. It must match the screens
                // in companionToLoadingScreens, or companion art can show up as a generic theme
                // screen. The Poodle's Paris screens 03 and 04 appear in both.
                if (_companionLoadingScreens.Contains(s))
                {
                    return false;
                }

                // String.Equals(string) compares ordinally against one fixed path. Since
                // 01_SF/Loading_02 is already claimed by SeaLion, this leaves 01_SF with no
                // generic screen for any theme.
                if (s.Equals("01_SF/Loading_01"))
                {
                    return false;
                }

                var split = s.Split('/');
                // As in the background filter, the first path segment must be a cityThemes key, or
                // the indexer throws KeyNotFoundException.
                string cityId = split[0];
                return cityThemes[cityId].Contains(theme);
            });

            // FindAll returns a new list, and ThemeCache stores it as the shared instance for this
            // theme.
            return retVal;
        }

        /// <summary>
        /// The per-theme companion lists are built by index into companionIds, and the trailing
        /// comments name the entry at each index. Together the five lists use every index from 0 to
        /// 18 exactly once, so each companion belongs to exactly one theme.
        /// </summary>
        private static readonly List<string> _temperateCompanions = new List<string>
        {
            companionIds[0], // SeaLion
            companionIds[1], // Poodle
            companionIds[6], // PoodleVenice,
            companionIds[13], // Horse,
            companionIds[16], // Dachshund,
        };

        /// <summary>
        /// A companion sits in one theme even when its city has two. KoalaGameplay is listed only
        /// here, though 19_SYDNEY lists Temperate and Tropical; the same holds for BullGameplay and
        /// 12_BARCELONA.
        /// </summary>
        private static readonly List<string> _tropicalCompanions = new List<string>
        {
            companionIds[3], // Anteater,
            companionIds[8], // Crocodile,
            companionIds[11], // Bull,
            companionIds[18], // Koala
        };

        /// <summary>
        /// ElephantGameplay is listed only here, though its city 08_DELHI also lists Tropical.
        /// </summary>
        private static readonly List<string> _desertCompanions = new List<string>
        {
            companionIds[5], // Cat,
            companionIds[7], // Elephant,
            companionIds[14] // Lion,
        };

        /// <summary>
        /// All four cities behind these companions (05, 11, 13, 18) have Snow as their only theme.
        /// </summary>
        private static readonly List<string> _snowCompanions = new List<string>
        {
            companionIds[4], // Bear,
            companionIds[10], // Dalmation,
            companionIds[12], // Moose,
            companionIds[17] // BrownBull,
        };

        /// <summary>
        /// PandaGameplay is listed only here, though 03_HK also lists Tropical; MonkeyGameplay is
        /// here for 16_BANGKOK in the same way.
        /// </summary>
        private static readonly List<string> _asianCompanions = new List<string>
        {
            companionIds[2], // PandaGameplay
            companionIds[9], // Crane
            companionIds[15] // Monkey,
        };

        /// <summary>
        /// Returns the shared static list for the theme, not a copy, so any change a caller makes
        /// persists for the life of the process.
        /// </summary>
        public static List<string> GetCompanionsForTheme(Theme theme)
        {
            switch (theme)
            {
                case Theme.Temperate:
                    return _temperateCompanions;
                case Theme.Tropical:
                    return _tropicalCompanions;
                case Theme.Desert:
                    return _desertCompanions;
                case Theme.Snow:
                    return _snowCompanions;
                case Theme.Asian:
                    return _asianCompanions;
                // Reached only for a Theme value outside the five named members, such as one cast
                // from an int. It falls back to the Temperate list instead of throwing, unlike the
                // dictionary lookups above.
                default:
                    return _temperateCompanions;
            }
        }

        /// <summary>
        /// Finds the position of cityId in cityIds and returns the companion at the same index; for
        /// example, "05_MOSCOW" at index 4 gives "BearGameplay". The == comparison is ordinal, so
        /// the full id must match, including case.
        /// </summary>
        private static string GetCompanionForCity(string cityId)
        {
            for (int i = 0; i < cityIds.Length; i++)
            {
                string id = cityIds[i];
                if (cityId == id)
                {
                    return companionIds[i];
                }
            }

            // An unknown id is logged through SBDebug instead of throwing.
            SBDebug.LogError("Could not find companion for city: " + cityId);
            // Falls back to the first companion, "SeaLion", so the caller still receives a
            // non-null id.
            return companionIds[0];
        }

        /// <summary>
        /// Turns a building name into a city id. For "CITY12_park_guell", the characters at index 4
        /// and 5 give "12", and the first cityIds entry starting with "12" is "12_BARCELONA". The
        /// first four characters are not checked.
        /// </summary>
        public static string PrefixToCityId(string prefix)
        {
            // Null, empty and shorter-than-six inputs skip the search, because Substring(4, 2)
            // needs at least six characters.
            if (!string.IsNullOrEmpty(prefix) && prefix.Length >= 6)
            {
                string key = prefix.Substring(4, 2);
                foreach (string id in cityIds)
                {
                    // The first match in array order wins. Since each id begins with a distinct
                    // two-digit number, a two-digit key can match at most one entry.
                    if (id.StartsWith(key))
                    {
                        return id;
                    }
                }
            }

            // Reached for short input or for a number with no city, such as "CITY42_x". It logs
            // the error and returns "01_SF", so a bad name is filed under that city instead of
            // raising an exception.
            SBDebug.LogError("Could not resolve cityId from prefix: " + prefix);
            return cityIds[0];
        }

        /// <summary>
        /// Memoizes one value per theme, keyed by the theme's int value. Each Get call passes its
        /// own creator; whichever creator runs first for a theme decides the stored value, and
        /// creators passed on later calls for that theme are ignored.
        /// </summary>
        private class ThemeCache<T>
        {
            private readonly Dictionary<int, T> _cache = new Dictionary<int, T>();

            /// <summary>
            /// Returns the cached value for the theme, calling lazyCreator only when nothing is
            /// stored yet. Each cache field above always passes its own single Internal method.
            /// </summary>
            public T Get(Theme theme, Func<Theme, T> lazyCreator)
            {
                T retVal;
                int i = (int) theme;
                // A stored null counts as a hit, because TryGetValue reports the key as present.
                if (!_cache.TryGetValue(i, out retVal))
                {
                    // If the creator throws, nothing is stored and the exception reaches the
                    // caller, so the next Get for that theme runs the creator again.
                    retVal = lazyCreator(theme);
                    _cache[i] = retVal;
                }

                // Returns the same object that is kept in _cache, so reference-type results are
                // shared between all callers for that theme.
                return retVal;
            }
        }
    }
}
