using System.Collections.Generic;


namespace fenlevio.application {
    public static class Tutorials 
    {
        public static readonly string LAUNCH_LEVEL_FROM_MAP = "LAUNCH_LEVEL_FROM_MAP";
        public static readonly string RESOURCE_COLLECTION = "RESOURCE_COLLECTION";
        public static readonly string CONSTRUCTION_SITES_AND_TIERS = "CONSTRUCTION_SITES_AND_TIERS";
        public static readonly string BUILD_RESTAURANT = "BUILD_RESTAURANT";
        public static readonly string MONUMENTS = "MONUMENTS";
        public static readonly string POCKETS_INTRO = "POCKETS_INTRO";
        public static readonly string FACTORIES = "FACTORIES";
        public static readonly string TRADERS = "TRADERS";
        public static readonly string FORCE_TAP_SECOND_MONUMENT = "FORCE_TAP_SECOND_MONUMENT";
        public static readonly string DAILY_CHALLENGE_INTRO = "DAILY_CHALLENGE_INTRO";
        public static readonly string WORLDHUB_AFTER_MONUMENT = "WORLDHUB_AFTER_MONUMENT";
        public static readonly string NEW_CITY_NO_RESOURCES = "NEW_CITY_NO_RESOURCES";
        public static readonly string HINGE_REMOVER_PURCHASE = "HINGE_REMOVER_PURCHASE";
        public static readonly string FIREBALL_PURCHASE = "FIREBALL_PURCHASE";
        public static readonly string BOMB_RUSH_PURCHASE = "BOMB_RUSH_PURCHASE";
        public static readonly string CITY_TWENTY_END_OF_STORY = "CITY_TWENTY_END_OF_STORY";
        public static readonly string MONUMENT_NOT_ENOUGH_RESOURCES = "MONUMENT_NOT_ENOUGH_RESOURCES";
        public static readonly string AD_WHEEL_INTRO = "AD_WHEEL_INTRO";
        public static readonly string AD_WHEEL_POPUP = "AD_WHEEL_POPUP";
        public static readonly string AD_WHEEL_SPIN_1 = "AD_WHEEL_SPIN_1";
        public static readonly string AD_WHEEL_SPIN_2 = "AD_WHEEL_SPIN_2";
        public static readonly string COIN_WHEEL_POPUP = "COIN_WHEEL_POPUP";
        public static readonly string COIN_WHEEL_SPIN_1 = "COIN_WHEEL_SPIN_1";
        public static readonly string RECOMMENDED_MISSIONS = "RECOMMENDED_MISSIONS";
        public static readonly string CHARACTER_CUSTOMIZATION = "CHARACTER_CUSTOMIZATION";
        public static readonly string CENTRAL_PLAY_BUTTON = "CENTRAL_PLAY_BUTTON";
        public static readonly string CENTRAL_PLAY_BUTTON_BUILD_MONUMENT = "CENTRAL_PLAY_BUTTON_BUILD_MONUMENT";
        public static readonly string EXTRA_SHOTS = "EXTRA_SHOTS";
        public static readonly string INGAME_WHEEL = "INGAME_WHEEL";
        public static readonly string VIDEO_AD_POWERUP_SPAWNING = "VIDEO_AD_POWERUP_SPAWNING";
        public static readonly string GAMEPLAY_RESULT_AD_WHEEL_SPIN = "GAMEPLAY_RESULT_AD_WHEEL_SPIN";
        public static readonly string CHOOSE_NEXT_CITY = "CHOOSE_NEXT_CITY";


        public static List<string> GetGameplayOnDemandTutorials() {
            return new List<string>() {
                EXTRA_SHOTS
            };
        }

        public static List<string> GetWorldHubTutorials() {
            return new List<string>() {
                CHOOSE_NEXT_CITY
            };
        }

        [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
        public static void CI_SanityCheckIfTutorialExists(string tutorial) {
#if UNITY_EDITOR || SPIRIT_BUBBLES_CI
            StringConstantsHelper.AssertThatMatchingFieldExists(typeof(Tutorials), tutorial);
#endif
        }
    }
}
