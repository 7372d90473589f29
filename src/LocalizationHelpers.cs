/*
 * Turns game values into display strings: objective and boost types, building positions, resource
 * types, city indices, combo and drop counts, event theme ids, timed reward and gift box types,
 * quest definitions and collection rarities. Most methods pick a LocaKeys constant in a switch and
 * pass it to L.Format. The methods are static and do not depend on each other, except that
 * GetBuildingName delegates to two others, and GetCityTeaserKey reads the shared CITY_TEASER_KEYS
 * table. Input that no case handles gets one of two treatments. The objective, boost, factory,
 * box, quest and rarity methods throw. The building, city, event and reward methods log through
 * SBDebug and return string.Empty, so their callers must accept a blank label.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.city;
using fenlevio.city.config;
using fenlevio.gameplay;
using fenlevio.gameplay.config;

namespace fenlevio
{
    /// <summary>
    /// Holds only static members and no instance state. Apart from CITY_TEASER_KEYS, each call
    /// depends only on its arguments, the models passed in and the LocaKeys constants.
    /// </summary>
    public static class LocalizationHelpers
    {
        /// <summary>
        /// Gives each city from 3 through 19 its own teaser key. GetCityTeaserKey rejects indices
        /// below 3 before it looks here, and uses the generic CITY_next_city_teaser key for any
        /// index of 20 or more. A new city with its own teaser needs an entry here, or it silently
        /// gets the generic text.
        /// </summary>
        public static Dictionary<int, string> CITY_TEASER_KEYS = new Dictionary<int, string>
        {
            {3, LocaKeys.CITY03_next_city_teaser},
            {4, LocaKeys.CITY04_next_city_teaser},
            {5, LocaKeys.CITY05_next_city_teaser},
            {6, LocaKeys.CITY06_next_city_teaser},
            {7, LocaKeys.CITY07_next_city_teaser},
            {8, LocaKeys.CITY08_next_city_teaser},
            {9, LocaKeys.CITY09_next_city_teaser},
            {10, LocaKeys.CITY10_next_city_teaser},
            {11, LocaKeys.CITY11_next_city_teaser},
            {12, LocaKeys.CITY12_next_city_teaser},
            {13, LocaKeys.CITY13_next_city_teaser},
            {14, LocaKeys.CITY14_next_city_teaser},
            {15, LocaKeys.CITY15_next_city_teaser},
            {16, LocaKeys.CITY16_next_city_teaser},
            {17, LocaKeys.CITY17_next_city_teaser},
            {18, LocaKeys.CITY18_next_city_teaser},
            {19, LocaKeys.CITY19_next_city_teaser},
        };

        /// <summary>
        /// Returns the localized verb for an objective type, e.g "Bring" for balloon.
        /// These keys only exist for objectives which are used by gameplay levels.
        /// </summary>
        public static string GetObjectiveVerb(ObjectiveType objectiveType)
        {
            // Only these five objective types have a verb. Any other value throws a UnityException
            // instead of returning an empty string, so a caller that passes an unsupported
            // objective fails loudly rather than showing a blank verb.
            switch (objectiveType)
            {
                case ObjectiveType.GoldenHinges:
                    return L.Format(LocaKeys.GAMEPLAY_objective_dialog_hinges_verb);
                case ObjectiveType.Balloon:
                    return L.Format(LocaKeys.GAMEPLAY_objective_dialog_balloon_verb);
                case ObjectiveType.Collectibles:
                    return L.Format(LocaKeys.GAMEPLAY_objective_dialog_collectibles_verb);
                case ObjectiveType.Fire:
                    return L.Format(LocaKeys.GAMEPLAY_objective_dialog_fire_verb);
                case ObjectiveType.PigeonHouse:
                    return L.Format(LocaKeys.GAMEPLAY_objective_dialog_pigeon_house_verb);
                default:
                    throw new UnityException("No known localization for the objective verb of " + objectiveType);
            }
        }

        /// <summary>
        /// Returns the localized goal amount label for an objective.
        /// Used for objectives which are on a per level basis in gameplay.
        /// </summary>
        public static string GetObjectiveGoal(ObjectiveType objectiveType, int amount)
        {
            // Four objective types share one generic amount label, with the amount as its only
            // argument. For example, Fire with amount 12 calls L.Format(GENERAL_x_label, 12).
            switch (objectiveType)
            {
                case ObjectiveType.GoldenHinges:
                case ObjectiveType.Collectibles:
                case ObjectiveType.Fire:
                case ObjectiveType.PigeonHouse:
                    return L.Format(LocaKeys.GENERAL_x_label, amount);
                case ObjectiveType.Balloon:
                    // Balloon has no amount text, so an empty string here is a normal result and
                    // not a logged failure. Any objective type not listed falls through to the
                    // throw below.
                    return string.Empty;
                default:
                    throw new UnityException("No known localization for the objective goal of " + objectiveType);
            }
        }

        /// <summary>
        /// Looks up the building type at nodePath, then asks the city model for that node's own
        /// loca key. Factories, None and any unlisted type are logged as errors and return
        /// string.Empty without throwing, so a UI label just stays blank.
        /// </summary>
        public static string GetNonFactoryBuildingName(CityModel cityModel, NodePath nodePath)
        {
            // The type decides the branch. The key itself comes from a second cityModel call,
            // GetNonFactoryBuildingLocaKey, which is made only for the four supported types.
            var buildingType = cityModel.GetBuildingType(nodePath);
            switch (buildingType)
            {
                case BuildingType.Monument:
                case BuildingType.Restaurant:
                case BuildingType.Trader:
                case BuildingType.Roadblock:
                    return L.Format(cityModel.GetNonFactoryBuildingLocaKey(nodePath));
                case BuildingType.Factory:
                    // A factory's name depends on its resource type, not on the node, so factories
                    // must go through GetFactoryName or GetBuildingName instead.
                    SBDebug.LogError("Trying to use GetNonFactoryBuildingName on factory, please use GetFactoryName");
                    return string.Empty;
                case BuildingType.None:
                default:
                    SBDebug.LogError($"Trying to get localization of building for {buildingType} in nodepath: {nodePath.ToString()}");
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns the localized name of any building at nodePath: a factory's name from its
        /// resource type, every other building's through GetNonFactoryBuildingName.
        /// </summary>
        public static string GetBuildingName(CityModel cityModel, NodePath nodePath)
        {
            // Routing factories here keeps them away from GetNonFactoryBuildingName, which would
            // log an error and return empty for them. The factory's resource type then picks one
            // of three names, and GetFactoryName throws for any other resource type.
            if (cityModel.GetBuildingType(nodePath) == BuildingType.Factory)
            {
                return GetFactoryName(cityModel.GetFactoryResourceType(nodePath));
            }
            return GetNonFactoryBuildingName(cityModel, nodePath);
        }

        /// <summary>
        /// Gets the localized text displayed on an already built building
        /// </summary>
        public static string GetAlreadyBuiltText(BuildingType buildingType)
        {
            // Only restaurant, trader and roadblock have an already-built text here. Monument is
            // not a case, so it reaches the default branch, which logs and returns empty. The
            // monument already-built key is used only by GetTriviaTextForNode when it gets no
            // config.
            switch (buildingType)
            {
                case BuildingType.Restaurant:
                    return L.Format(LocaKeys.CITY_already_built_restaurant);
                case BuildingType.Trader:
                    return L.Format(LocaKeys.CITY_already_built_trader);
                case BuildingType.Roadblock:
                    return L.Format(LocaKeys.CITY_already_built_roadblock);
                case BuildingType.None:
                default:
                    SBDebug.LogError("Trying to GetAlreadyBuiltText for building: " + buildingType);
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns the fun fact in a older Nodes building when that building has been purchased
        /// </summary>
        /// <returns>The trivia text for node.</returns>
        /// <param name="nodeConfig">Node config.</param>
        public static string GetTriviaTextForNode(ITriviaNodeConfig nodeConfig)
        {
            // A null config is not treated as an error. It falls back to the generic already-built
            // monument text, so a node without trivia still shows a message. Otherwise the config
            // supplies its own trivia key.
            if (nodeConfig == null)
            {
                return L.Format(LocaKeys.CITY_already_built_monument);
            }
            return L.Format(nodeConfig.GetTriviaKey());
        }

        /// <summary>
        /// Returns the localized boost name for a boost type, e.g "Screw Magnet" for RemoveHinge
        /// </summary>
        public static string GetBoostName(BoostType boostType)
        {
            // GetBoostName, GetBoostNameForNarrowSpace, GetBoostHeader and GetBoostDescription
            // each map the same three BoostType values to their own key family. Each throws a
            // UnityException for any other value. A new boost type needs a case in all four, or
            // the first call for it throws.
            switch (boostType)
            {
                case BoostType.RemoveHinge:
                    return L.Format(LocaKeys.GENERAL_boost_name_screw_magnet);
                case BoostType.Fireball:
                    return L.Format(LocaKeys.GENERAL_boost_name_fireball);
                case BoostType.BombRush:
                    return L.Format(LocaKeys.GENERAL_boost_name_bomb_rush);
                default:
                    throw new UnityException("No known localization name for boost: " + boostType);
            }
        }

        /// <summary>
        /// Returns the localized Short boost name for a boost type, e.g "Magnet" for RemoveHinge
        /// </summary>
        public static string GetBoostNameForNarrowSpace(BoostType boostType)
        {
            // This is the short-name counterpart of GetBoostName, with the same three cases and
            // the same throw, for labels too narrow for the full name.
            switch (boostType)
            {
                case BoostType.RemoveHinge:
                    return L.Format(LocaKeys.GENERAL_boost_name_screw_magnet_short);
                case BoostType.Fireball:
                    return L.Format(LocaKeys.GENERAL_boost_name_fireball_short);
                case BoostType.BombRush:
                    return L.Format(LocaKeys.GENERAL_boost_name_bomb_rush_short);
                default:
                    throw new UnityException("No known localization name for boost: " + boostType);
            }
        }

        /// <summary>
        /// Returns the localized boost header for a boost type, e.g "Oops" for cancelled magnets
        /// </summary>
        public static string GetBoostHeader(BoostType boostType)
        {
            // The header keys come from the SHOP boost dialog family rather than the GENERAL boost
            // names. The dialog title therefore can differ from the boost's plain name.
            switch (boostType)
            {
                case BoostType.RemoveHinge:
                    return L.Format(LocaKeys.SHOP_boost_dialog_magnet_header);
                case BoostType.Fireball:
                    return L.Format(LocaKeys.SHOP_boost_dialog_fireball_header);
                case BoostType.BombRush:
                    return L.Format(LocaKeys.SHOP_boost_dialog_bomb_rush_header);
                default:
                    throw new UnityException("No known localization header for boost: " + boostType);
            }
        }

        /// <summary>
        /// Returns the localized boost description for a boost type, e.g "Your Magnet changed his mind..." for cancelled magnets
        /// </summary>
        public static string GetBoostDescription(BoostType boostType)
        {
            // These are paired with GetBoostHeader's keys for the same dialog. A boost handled
            // there should be handled here too, or the dialog gets a header but throws on its
            // description.
            switch (boostType)
            {
                case BoostType.RemoveHinge:
                    return L.Format(LocaKeys.SHOP_boost_dialog_magnet_description);
                case BoostType.Fireball:
                    return L.Format(LocaKeys.SHOP_boost_dialog_fireball_description);
                case BoostType.BombRush:
                    return L.Format(LocaKeys.SHOP_boost_dialog_bomb_rush_description);
                default:
                    throw new UnityException("No known localization description for boost: " + boostType);
            }
        }

        /// <summary>
        /// Returns the localized factory name for a factory type
        /// </summary>
        public static string GetFactoryName(Resource.Type resourceType)
        {
            // The resource type picks one of the three _v2 factory name keys. Any other resource
            // type throws, and that exception also reaches callers of GetBuildingName for such a
            // factory.
            switch (resourceType)
            {
                case Resource.Type.Common:
                    return L.Format(LocaKeys.CITY_factory_name_common_v2);
                case Resource.Type.Rare:
                    return L.Format(LocaKeys.CITY_factory_name_rare_v2);
                case Resource.Type.Epic:
                    return L.Format(LocaKeys.CITY_factory_name_epic_v2);
                default:
                    throw new UnityException("No known localization name for factory: " + resourceType);
            }
        }

        /// <summary>
        /// Returns true for every index of 3 or more, including indices beyond the CITY_TEASER_KEYS
        /// table. For example, 2 gives false, 3 gives true and 25 gives true. The 3 here must stay
        /// in step with the lowest table entry.
        /// </summary>
        public static bool ShouldCityHaveTeaserText(int city)
        {
            return city >= 3;
        }

        /// <summary>
        /// Returns a raw loca key, not localized text, so the caller still has to format it. Traced
        /// examples: 2 logs an error and returns string.Empty, 7 returns CITY07_next_city_teaser,
        /// and 20 returns the generic CITY_next_city_teaser.
        /// </summary>
        public static string GetCityTeaserKey(int cityIndex)
        {
            // The gate runs first, so the table and the fallback are consulted only for indices of
            // 3 or more.
            if (!ShouldCityHaveTeaserText(cityIndex))
            {
                SBDebug.LogError("City teaser loca key was requested for city " + cityIndex);
                return string.Empty;
            }
            // Indices above 19 pass the gate but miss the table, so they land on the generic key
            // instead of logging an error.
            if (CITY_TEASER_KEYS.ContainsKey(cityIndex))
            {
                return CITY_TEASER_KEYS[cityIndex];
            }
            return LocaKeys.CITY_next_city_teaser;
        }

        /// <summary>
        /// Compares the count against three thresholds from GoodShotsEffectsHelper in turn, and the
        /// first one the count is below picks the tier. Counts below COMBO_THRESHOLD_1, including
        /// zero and negatives, get tier 1, and counts at or above COMBO_THRESHOLD_3 get tier 4. The
        /// checks assume the thresholds ascend. If THRESHOLD_2 were not larger than THRESHOLD_1,
        /// the tier 2 text could never be returned.
        /// </summary>
        public static string GetComboName(int comboCount)
        {
            if (comboCount < GoodShotsEffectsHelper.COMBO_THRESHOLD_1)
            {
                return L.Format(LocaKeys.GAMEPLAY_combo_effect_1);
            }

            if (comboCount < GoodShotsEffectsHelper.COMBO_THRESHOLD_2)
            {
                return L.Format(LocaKeys.GAMEPLAY_combo_effect_2);
            }

            if (comboCount < GoodShotsEffectsHelper.COMBO_THRESHOLD_3)
            {
                return L.Format(LocaKeys.GAMEPLAY_combo_effect_3);
            }

            return L.Format(LocaKeys.GAMEPLAY_combo_effect_4);
        }

        /// <summary>
        /// Works like GetComboName, but starts at DROP_THRESHOLD_2, so any count below
        /// DROP_THRESHOLD_2 gets the first effect text. Counts at or above DROP_THRESHOLD_4 get the
        /// fourth.
        /// </summary>
        public static string GetDropName(int dropCount)
        {
            if (dropCount < GoodShotsEffectsHelper.DROP_THRESHOLD_2)
            {
                return L.Format(LocaKeys.GAMEPLAY_big_drop_effect_1);
            }

            if (dropCount < GoodShotsEffectsHelper.DROP_THRESHOLD_3)
            {
                return L.Format(LocaKeys.GAMEPLAY_big_drop_effect_2);
            }

            if (dropCount < GoodShotsEffectsHelper.DROP_THRESHOLD_4)
            {
                return L.Format(LocaKeys.GAMEPLAY_big_drop_effect_3);
            }

            return L.Format(LocaKeys.GAMEPLAY_big_drop_effect_4);
        }

        /// <summary>
        /// Matches the event's content id exactly and case-sensitively against popup header keys.
        /// Treasure hunt, survival and competition themes share this one switch. "Generic" maps to
        /// the powerup tournament header, not to the eventid keys used by the competition preview
        /// methods.
        /// </summary>
        public static string GetTimedEventOverviewTitle(string contentId)
        {
            // A null id skips the switch and reaches the same warning as an unknown id. Both
            // return string.Empty rather than throwing.
            if (contentId != null)
            {
                switch (contentId)
                {
                    case "TimetravelGreece":
                        return L.Format(LocaKeys.EVENT_treasurehunt_greek_popup_header);
                    case "TimetravelMedieval":
                        return L.Format(LocaKeys.EVENT_treasurehunt_medieval_popup_header);
                    case "TimetravelTemple":
                        return L.Format(LocaKeys.EVENT_treasurehunt_temple_popup_header);
                    case "TimetravelPirates":
                        return L.Format(LocaKeys.EVENT_treasurehunt_pirates_popup_header);
                    case "TimetravelWestern":
                        return L.Format(LocaKeys.EVENT_treasurehunt_wildwest_popup_header);
                    case "Tree":
                        return L.Format(LocaKeys.EVENT_survival_jungle_popup_header);
                    case "Tower":
                        return L.Format(LocaKeys.EVENT_survival_tower_popup_header);
                    case "Volcano":
                        return L.Format(LocaKeys.EVENT_survival_vulcano_popup_header);
                    case "Halloween":
                        return L.Format(LocaKeys.EVENT_survival_halloween_popup_header);
                    case "Thanksgiving":
                        return L.Format(LocaKeys.EVENT_treasurehunt_thanksgiving_popup_header);
                    case "Generic":
                        return L.Format(LocaKeys.EVENT_competition_powerup_tournament_header);
                    case "Christmas":
                        return L.Format(LocaKeys.EVENT_treasurehunt_xmas_popup_header);
                    case "NewYear":
                        return L.Format(LocaKeys.EVENT_survival_newyear_popup_header);
                    case "Valentines":
                        return L.Format(LocaKeys.EVENT_treasurehunt_valentines_popup_header);
                    case "Easter":
                        return L.Format(LocaKeys.EVENT_treasurehunt_easter_popup_header);
                    case "IndependenceDay":
                        return L.Format(LocaKeys.EVENT_treasurehunt_4thjuly_popup_header);
                }
            }

            SBDebug.LogWarning("Unsupported content Id for timed event overview title", contentId);
            return string.Empty;
        }

        /// <summary>
        /// Branches on the event type first, and then on the theme. A theme resolves only under its
        /// own type, so "Tree" passed with TreasureHunt logs the treasure hunt warning and returns
        /// empty. Each branch's warning names its event type, which shows in the log which branch
        /// rejected the theme.
        /// </summary>
        public static string GetTimedEventPreviewTitle(TimedEventConstants.Type timedEventType, string themeId)
        {
            switch (timedEventType)
            {
                case TimedEventConstants.Type.TreasureHunt:
                    // A null theme skips the inner switch and falls to the warning below, which
                    // ends this case with string.Empty.
                    if (themeId != null)
                    {
                        switch (themeId)
                        {
                            case "TimetravelGreece":
                                return L.Format(LocaKeys.EVENT_treasurehunt_greek_preview_header);
                            case "TimetravelMedieval":
                                return L.Format(LocaKeys.EVENT_treasurehunt_medieval_preview_header);
                            case "TimetravelTemple":
                                return L.Format(LocaKeys.EVENT_treasurehunt_temple_preview_header);
                            case "TimetravelPirates":
                                return L.Format(LocaKeys.EVENT_treasurehunt_pirates_preview_header);
                            case "TimetravelWestern":
                                return L.Format(LocaKeys.EVENT_treasurehunt_wildwest_preview_header);
                            case "Thanksgiving":
                                return L.Format(LocaKeys.EVENT_treasurehunt_thanksgiving_preview_header);
                            case "Christmas":
                                return L.Format(LocaKeys.EVENT_treasurehunt_xmas_preview_header);
                            case "Valentines":
                                return L.Format(LocaKeys.EVENT_treasurehunt_valentines_preview_header);
                            case "Easter":
                                return L.Format(LocaKeys.EVENT_treasurehunt_easter_preview_header);
                            case "IndependenceDay":
                                return L.Format(LocaKeys.EVENT_treasurehunt_4thjuly_preview_header);
                        }
                    }

                    // Reached when a treasure hunt theme is null or unmatched. The warning passes
                    // themeId as its second argument, which may be null.
                    SBDebug.LogWarning("Unsupported content Id for treasure hunt preview title", themeId);
                    return string.Empty;

                // These five survival themes match the survival entries in
                // GetTimedEventOverviewTitle, which uses popup headers instead of preview headers.
                case TimedEventConstants.Type.Survival:
                    if (themeId != null)
                    {
                        switch (themeId)
                        {
                            case "Tree":
                                return L.Format(LocaKeys.EVENT_survival_jungle_preview_header);
                            case "Tower":
                                return L.Format(LocaKeys.EVENT_survival_tower_preview_header);
                            case "Volcano":
                                return L.Format(LocaKeys.EVENT_survival_vulcano_preview_header);
                            case "Halloween":
                                return L.Format(LocaKeys.EVENT_survival_halloween_preview_header);
                            case "NewYear":
                                return L.Format(LocaKeys.EVENT_survival_newyear_preview_header);
                        }
                    }

                    SBDebug.LogWarning("Unsupported content Id for survival preview title", themeId);
                    return string.Empty;

                // Only the "Generic" competition theme has a preview title, and every other theme
                // ends in the warning below.
                case TimedEventConstants.Type.Competition:
                    if (themeId != null)
                    {
                        switch (themeId)
                        {
                            case "Generic":
                                return L.Format(LocaKeys.EVENT_competition_eventid_preview_header);
                        }
                    }

                    SBDebug.LogWarning("Unsupported content Id for competition preview title", themeId);
                    return string.Empty;

                // Any other event type, including the small event types handled by
                // GetTimedEventSmallOverviewTitle, gets a warning and an empty title.
                default:
                    SBDebug.LogWarning("Unsupported event type for timed event preview title", timedEventType.ToString());
                    return string.Empty;
            }
        }

        /// <summary>
        /// Reads the content id from timedEvent.config, so timedEvent and its config must be
        /// non-null because they are dereferenced before any check. Only "Generic" has a qualifying
        /// header, and anything else logs and returns empty.
        /// </summary>
        public static string GetTimedEventCompetitionQualificationTitle(CompetitionTimedEvent timedEvent) {
            string contentId = timedEvent.config.contentId;
            if (contentId != null)
            {
                switch (contentId)
                {
                    case "Generic":
                        return L.Format(LocaKeys.EVENT_competition_eventid_qualifying_header);
                }
            }

            SBDebug.LogWarning("Unsupported content Id for competition qualification title", timedEvent.config.contentId);
            return string.Empty;
        }

        /// <summary>
        /// Chooses by the event's Type rather than by a content id, so timedEvent must be non-null.
        /// Only DoubleAdWheel and DoubleLifeRefill have titles, and every other type logs and
        /// returns empty.
        /// </summary>
        public static string GetTimedEventSmallOverviewTitle(SmallTimedEvent timedEvent)
        {
            switch (timedEvent.Type)
            {
                case TimedEventConstants.Type.DoubleAdWheel:
                    return L.Format(LocaKeys.EVENT_small_event_video_preview_title);
                case TimedEventConstants.Type.DoubleLifeRefill:
                    return L.Format(LocaKeys.EVENT_small_event_lives_preview_title);
            }

            SBDebug.LogWarning("Unsupported timed event type for small overview title", timedEvent.Type.ToString());
            return string.Empty;
        }

        /// <summary>
        /// This is the description twin of GetTimedEventSmallOverviewTitle, with the same two
        /// types. A small event type added to one should be added to the other, or the overview
        /// shows a title with a blank description.
        /// </summary>
        public static string GetTimedEventSmallOverviewDescription(SmallTimedEvent timedEvent)
        {
            switch (timedEvent.Type)
            {
                case TimedEventConstants.Type.DoubleAdWheel:
                    return L.Format(LocaKeys.EVENT_small_event_video_event_description);
                case TimedEventConstants.Type.DoubleLifeRefill:
                    return L.Format(LocaKeys.EVENT_small_event_lives_event_description);
            }

            SBDebug.LogWarning("Unsupported timed event type for small overview description", timedEvent.Type.ToString());
            return string.Empty;
        }

        /// <summary>
        /// Passes durationInDays as the first format argument and levelAmount as the second, which
        /// is the reverse of the parameter order. For example, "Easter" with levelAmount 30 and
        /// durationInDays 7 calls L.Format(EVENT_treasurehunt_easter_preview_description, 7, 30).
        /// Swapping the arguments would put the numbers in the wrong placeholders of every theme's
        /// text.
        /// </summary>
        public static string GetTimedEventTreasureHuntPreviewDescription(string contentId, int levelAmount, int durationInDays)
        {
            if (contentId != null)
            {
                switch (contentId)
                {
                    case "TimetravelGreece":
                        return L.Format(LocaKeys.EVENT_treasurehunt_greek_preview_description, durationInDays, levelAmount);
                    case "TimetravelMedieval":
                        return L.Format(LocaKeys.EVENT_treasurehunt_medieval_preview_description, durationInDays, levelAmount);
                    case "TimetravelTemple":
                        return L.Format(LocaKeys.EVENT_treasurehunt_temple_preview_description, durationInDays, levelAmount);
                    case "TimetravelPirates":
                        return L.Format(LocaKeys.EVENT_treasurehunt_pirates_preview_description, durationInDays, levelAmount);
                    case "TimetravelWestern":
                        return L.Format(LocaKeys.EVENT_treasurehunt_wildwest_preview_description, durationInDays, levelAmount);
                    case "Thanksgiving":
                        return L.Format(LocaKeys.EVENT_treasurehunt_thanksgiving_preview_description, durationInDays, levelAmount);
                    case "Christmas":
                        return L.Format(LocaKeys.EVENT_treasurehunt_xmas_preview_description, durationInDays, levelAmount);
                    case "Valentines":
                        return L.Format(LocaKeys.EVENT_treasurehunt_valentines_preview_description, durationInDays, levelAmount);
                    case "Easter":
                        return L.Format(LocaKeys.EVENT_treasurehunt_easter_preview_description, durationInDays, levelAmount);
                    case "IndependenceDay":
                        return L.Format(LocaKeys.EVENT_treasurehunt_4thjuly_preview_description, durationInDays, levelAmount);
                }
            }

            // Null or unknown ids log a warning and return string.Empty. This warning uses the
            // same text as GetTimedEventOverviewTitle's warning.
            SBDebug.LogWarning("Unsupported content Id for timed event preview title", contentId);
            return string.Empty;
        }

        /// <summary>
        /// Survival descriptions take no numbers, only the theme. The five themes here are the same
        /// five that GetTimedEventPreviewTitle accepts for Survival.
        /// </summary>
        public static string GetTimedEventSurvivalPreviewDescription(string contentId)
        {
            if (contentId != null)
            {
                switch (contentId)
                {
                    case "Tree":
                        return L.Format(LocaKeys.EVENT_survival_jungle_preview_description);
                    case "Tower":
                        return L.Format(LocaKeys.EVENT_survival_tower_preview_description);
                    case "Volcano":
                        return L.Format(LocaKeys.EVENT_survival_vulcano_preview_description);
                    case "Halloween":
                        return L.Format(LocaKeys.EVENT_survival_halloween_preview_description);
                    case "NewYear":
                        return L.Format(LocaKeys.EVENT_survival_newyear_preview_description);
                }
            }

            SBDebug.LogWarning("Unsupported content Id for timed event preview title", contentId);
            return string.Empty;
        }

        /// <summary>
        /// As with the competition preview title, only "Generic" resolves, and any other or null id
        /// logs a warning and returns empty.
        /// </summary>
        public static string GetTimedEventCompetitionPreviewDescription(string contentId)
        {
            if (contentId != null)
            {
                switch (contentId)
                {
                    case "Generic":
                        return L.Format(LocaKeys.EVENT_competition_eventid_preview_description);
                }
            }

            SBDebug.LogWarning("Unsupported content Id for competition preview description", contentId);
            return string.Empty;
        }

        /// <summary>
        /// The reward type picks a daily-bonus title key. Unlike the boost methods, an unknown type
        /// logs a warning and returns empty instead of throwing.
        /// </summary>
        public static string GetTimedRewardTitle(TimedRewardType type)
        {
            switch (type)
            {
                case TimedRewardType.BoosterMagnet:
                    return L.Format(LocaKeys.DAILY_BONUS_free_magnet);
                case TimedRewardType.BoosterFireball:
                    return L.Format(LocaKeys.DAILY_BONUS_free_fireball);
                case TimedRewardType.BoosterBomb:
                    return L.Format(LocaKeys.DAILY_BONUS_free_bomb);
                case TimedRewardType.DoubleCoins:
                    return L.Format(LocaKeys.DAILY_BONUS_double_coins);
                case TimedRewardType.DoubleResources:
                    return L.Format(LocaKeys.DAILY_BONUS_double_resources);
            }

            SBDebug.LogWarning("Unsupported timed reward type for title localization", type.ToString());
            return string.Empty;
        }

        /// <summary>
        /// These are the description keys for the same five reward types as GetTimedRewardTitle. An
        /// unknown type again logs a warning and yields string.Empty.
        /// </summary>
        public static string GetTimedRewardDescription(TimedRewardType type)
        {
            switch (type)
            {
                case TimedRewardType.BoosterMagnet:
                    return L.Format(LocaKeys.DAILY_BONUS_free_magnet_desc);
                case TimedRewardType.BoosterFireball:
                    return L.Format(LocaKeys.DAILY_BONUS_free_fireball_desc);
                case TimedRewardType.BoosterBomb:
                    return L.Format(LocaKeys.DAILY_BONUS_free_bomb_desc);
                case TimedRewardType.DoubleCoins:
                    return L.Format(LocaKeys.DAILY_BONUS_double_coins_desc);
                case TimedRewardType.DoubleResources:
                    return L.Format(LocaKeys.DAILY_BONUS_double_resources_desc);
            }

            SBDebug.LogWarning("Unsupported timed reward type for description localization", type.ToString());
            return string.Empty;
        }

        /// <summary>
        /// All three booster rewards share one tooltip key and fill it with the boost's full name,
        /// which is localized first. That is the same name GetBoostName returns for the matching
        /// boost. For example, BoosterFireball formats GENERAL_boost_name_fireball and passes the
        /// result as the only argument to DAILY_BONUS_booster_tooltip. Coin and resource doubling
        /// use their own tooltip keys with no argument.
        /// </summary>
        public static string GetTimedRewardTooltipDescription(TimedRewardType type)
        {
            switch (type)
            {
                case TimedRewardType.BoosterMagnet:
                    return L.Format(LocaKeys.DAILY_BONUS_booster_tooltip, L.Format(LocaKeys.GENERAL_boost_name_screw_magnet));
                case TimedRewardType.BoosterFireball:
                    return L.Format(LocaKeys.DAILY_BONUS_booster_tooltip, L.Format(LocaKeys.GENERAL_boost_name_fireball));
                case TimedRewardType.BoosterBomb:
                    return L.Format(LocaKeys.DAILY_BONUS_booster_tooltip, L.Format(LocaKeys.GENERAL_boost_name_bomb_rush));
                case TimedRewardType.DoubleCoins:
                    return L.Format(LocaKeys.DAILY_BONUS_double_coins_tooltip);
                case TimedRewardType.DoubleResources:
                    return L.Format(LocaKeys.DAILY_BONUS_double_resources_tooltip);
            }

            SBDebug.LogWarning("Unsupported timed reward type for tooltip localization", type.ToString());
            return string.Empty;
        }

        /// <summary>
        /// Only Standard and Gold boxes have a name. Any other value throws
        /// ArgumentOutOfRangeException carrying the parameter name and the offending value, instead
        /// of logging like the reward methods above.
        /// </summary>
        public static string GetNameForBoxType(DailyRewardBoxConfig.BoxType boxType)
        {
            switch (boxType)
            {
                case DailyRewardBoxConfig.BoxType.Standard:
                    return L.Format(LocaKeys.DAILY_BONUS_mystery_gift_name);
                case DailyRewardBoxConfig.BoxType.Gold:
                    return L.Format(LocaKeys.DAILY_BONUS_great_mystery_gift_name);
                default:
                    throw new System.ArgumentOutOfRangeException("boxType", boxType, null);
            }
        }

        /// <summary>
        /// The quest type picks a key family. For most types the subquest string is then read by
        /// EnumUtils.GetEnum into an enum specific to that type, which picks the exact key. The
        /// chosen key is formatted with questNeededAmountX as its only argument. For example,
        /// DoAnAmountOfXCoins with a subquest that GetEnum turns into
        /// CoinsActionSubQuestType.Spend, and a needed amount of 500, gives
        /// L.Format(QUESTS_description_spend_coins, 500).
        /// </summary>
        public static string GetQuestDescription(QuestType questType, string subquest, int questProgressCurrentAmount, int questNeededAmountX)
        {
            // Every branch below either assigns a key or throws, so this empty starting value
            // never reaches L.Format.
            string localiziedKey = string.Empty;
            switch (questType)
            {
                // MakeXPoints and SpinAnyWheelXAmount never read subquest. It is parsed only for
                // quest types whose key depends on a subtype.
                case QuestType.MakeXPoints:
                    localiziedKey = LocaKeys.QUESTS_description_collect_points;
                    break;
                case QuestType.ActivateXPowerUp:
                    // The same subquest string is read as a different enum for each quest type, so
                    // its meaning depends entirely on questType.
                    var subtype = EnumUtils.GetEnum<ActivatePowerUpSubQuestType>(subquest);
                    switch (subtype)
                    {
                        case ActivatePowerUpSubQuestType.Firecracker:
                            localiziedKey = LocaKeys.QUESTS_description_activate_firecracker;
                            break;
                        case ActivatePowerUpSubQuestType.Bomb:
                            localiziedKey = LocaKeys.QUESTS_description_activate_bomb;
                            break;
                        case ActivatePowerUpSubQuestType.JumpingBomb:
                            localiziedKey = LocaKeys.QUESTS_description_activate_jumping_bomb;
                            break;
                        case ActivatePowerUpSubQuestType.FireBomb:
                            localiziedKey = LocaKeys.QUESTS_description_activate_fire_bomb;
                            break;
                        case ActivatePowerUpSubQuestType.ColorSplash:
                            localiziedKey = LocaKeys.QUESTS_description_activate_color_splash;
                            break;
                        case ActivatePowerUpSubQuestType.Arrow:
                            localiziedKey = LocaKeys.QUESTS_description_activate_arrow;
                            break;
                        case ActivatePowerUpSubQuestType.Any:
                            localiziedKey = LocaKeys.QUESTS_description_activate_any_powerups;
                            break;
                        default:
                            // An unmatched subtype throws without a parameter name, unlike the
                            // outer default, which names questType.
                            throw new System.ArgumentOutOfRangeException();
                    }
                    break;
                case QuestType.SpinAnyWheelXAmount:
                    localiziedKey = LocaKeys.QUESTS_description_spin_a_wheel;
                    break;
                case QuestType.UseXTimesBooster:
                    var bsubtype = EnumUtils.GetEnum<BoostSubQuestType>(subquest);
                    switch (bsubtype)
                    {
                        case BoostSubQuestType.RemoveHinge:
                            localiziedKey = LocaKeys.QUESTS_description_use_magnets;
                            break;
                        case BoostSubQuestType.Fireball:
                            localiziedKey = LocaKeys.QUESTS_description_use_fireballs;
                            break;
                        case BoostSubQuestType.BombRush:
                            localiziedKey = LocaKeys.QUESTS_description_use_bomb_rushs;
                            break;
                        case BoostSubQuestType.Any:
                            localiziedKey = LocaKeys.QUESTS_description_use_any_boosters;
                            break;
                        default:
                            throw new System.ArgumentOutOfRangeException();
                    }
                    break;
                case QuestType.DoXAmountOfObjective:
                    // Objective subquests pick a key per objective, and the key names follow the
                    // displayed item rather than the enum name. GoldenHinges, for example, uses
                    // the golden keys text.
                    var osubtype = EnumUtils.GetEnum<ObjectiveSubQuestType>(subquest);
                    switch (osubtype)
                    {
                        case ObjectiveSubQuestType.GoldenHinges:
                            localiziedKey = LocaKeys.QUESTS_description_collect_golden_keys;
                            break;
                        case ObjectiveSubQuestType.Balloon:
                            localiziedKey = LocaKeys.QUESTS_description_bring_balloon_to_top;
                            break;
                        case ObjectiveSubQuestType.Collectibles:
                            localiziedKey = LocaKeys.QUESTS_description_collect_cupcakes;
                            break;
                        case ObjectiveSubQuestType.Fire:
                            localiziedKey = LocaKeys.QUESTS_description_light_lanterns;
                            break;
                        case ObjectiveSubQuestType.PigeonHouse:
                            localiziedKey = LocaKeys.QUESTS_description_destroy_pigeon_houses;
                            break;
                        default:
                            throw new System.ArgumentOutOfRangeException();
                    }
                    break;
                case QuestType.MatchDropXBubblesOfColor:
                    var ssubtype = EnumUtils.GetEnum<MatchDropBubbleColorSubQuestType>(subquest);
                    // Common, Rare and Epic each get their own match key, and Any gets a key
                    // covering all fruit kinds.
                    switch (ssubtype)
                    {
                        case MatchDropBubbleColorSubQuestType.Common:
                            localiziedKey = LocaKeys.QUESTS_description_match_tomatoes;
                            break;
                        case MatchDropBubbleColorSubQuestType.Rare:
                            localiziedKey = LocaKeys.QUESTS_description_match_apples;
                            break;
                        case MatchDropBubbleColorSubQuestType.Epic:
                            localiziedKey = LocaKeys.QUESTS_description_match_oranges;
                            break;
                        case MatchDropBubbleColorSubQuestType.Any:
                            localiziedKey = LocaKeys.QUESTS_description_match_all_fruits;
                            break;
                        default:
                            throw new System.ArgumentOutOfRangeException();
                    }
                    break;
                case QuestType.BeatXLevelsInTierOrHigher:
                    // Only three tiers have keys, and there is no Any case, so any other parsed
                    // tier throws.
                    var ysubtype = EnumUtils.GetEnum<BeatLevelTierSubQuestType>(subquest);
                    switch (ysubtype)
                    {
                        case BeatLevelTierSubQuestType.Tier1:
                            localiziedKey = LocaKeys.QUESTS_description_beat_tier1;
                            break;
                        case BeatLevelTierSubQuestType.Tier2:
                            localiziedKey = LocaKeys.QUESTS_description_beat_tier2;
                            break;
                        case BeatLevelTierSubQuestType.Tier3:
                            localiziedKey = LocaKeys.QUESTS_description_beat_tier3;
                            break;
                        default:
                            throw new System.ArgumentOutOfRangeException();
                    }
                    break;
                case QuestType.DoAnAmountOfXCoins:
                    // Earn and Spend are the only coin actions. The target amount fills the same
                    // single argument as in every other quest key.
                    var zsubtype = EnumUtils.GetEnum<CoinsActionSubQuestType>(subquest);
                    switch (zsubtype)
                    {
                        case CoinsActionSubQuestType.Earn:
                            localiziedKey = LocaKeys.QUESTS_description_earn_coins;
                            break;
                        case CoinsActionSubQuestType.Spend:
                            localiziedKey = LocaKeys.QUESTS_description_spend_coins;
                            break;
                        default:
                            throw new System.ArgumentOutOfRangeException();
                    }
                    break;
                case QuestType.DoXTimesCityRelated:
                    var citytype = EnumUtils.GetEnum<CityRelatedSubQuestType>(subquest);
                    // These four city actions each have their own key, and an unlisted
                    // CityRelatedSubQuestType throws.
                    switch (citytype)
                    {
                        case CityRelatedSubQuestType.Beavers:
                            localiziedKey = LocaKeys.QUESTS_description_collect_beavers;
                            break;
                        case CityRelatedSubQuestType.Monument:
                            localiziedKey = LocaKeys.QUESTS_description_build_monuments;
                            break;
                        case CityRelatedSubQuestType.Trader:
                            localiziedKey = LocaKeys.QUESTS_description_make_trades;
                            break;
                        case CityRelatedSubQuestType.Factory:
                            localiziedKey = LocaKeys.QUESTS_description_upgrade_factories;
                            break;
                        default:
                            throw new System.ArgumentOutOfRangeException();
                    }
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException("questType", questType, null);
            }
            // Only the target amount is passed as an argument.
            return L.Format(localiziedKey, questNeededAmountX);
        }

        /// <summary>
        /// Returns formatted rich text, not a loca key. The reward amount with an "x" goes on the
        /// first line, and the localized rarity name goes on the second, at 80% size and in a
        /// colour tag specific to the rarity. The whole label is wrapped in a 70% line-height tag.
        /// Any rarity without a case throws ArgumentOutOfRangeException.
        /// </summary>
        public static string GetCollectionRewardKey(int rewardAmount, CollectionsRarity rarity)
        {
            string localiziedKey=string.Empty;
            switch (rarity)
            {
                case CollectionsRarity.C:
                    // In the format string, {1} is rewardAmount and {0} is the rarity name, which
                    // is the reverse of the argument order. So a rewardAmount of 3 gives a first
                    // line of "3x " followed by a newline, and the name goes on the second line.
                    localiziedKey = string.Format("<line-height=70%>{1}x \n<color=#EADBC0FF><size=80%>{0}</size></color></line-height>", L.Format(LocaKeys.COLLECTIONS_rarity_C), rewardAmount);
                    break;
                case CollectionsRarity.R:
                    // This case is the same template as the one above and differs only in the
                    // colour tag and the rarity key. Changing the layout means editing all four
                    // strings alike.
                    localiziedKey = string.Format("<line-height=70%>{1}x \n<color=#C3E3A3FF><size=80%>{0}</size></color></line-height>", L.Format(LocaKeys.COLLECTIONS_rarity_R), rewardAmount);
                    break;
                case CollectionsRarity.E:
                    localiziedKey = string.Format("<line-height=70%>{1}x \n<color=#B7CEEDFF><size=80%>{0}</size></color></line-height>", L.Format(LocaKeys.COLLECTIONS_rarity_E), rewardAmount);
                    break;
                case CollectionsRarity.L:
                    localiziedKey = string.Format("<line-height=70%>{1}x \n<color=#F1C4E8FF><size=80%>{0}</size></color></line-height>", L.Format(LocaKeys.COLLECTIONS_rarity_L), rewardAmount);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException("rarity", rarity, null);
            }
            // The value returned is the composed label text assigned in the chosen case, and every
            // other path throws before reaching here.
            return localiziedKey;
        }
    }
}
