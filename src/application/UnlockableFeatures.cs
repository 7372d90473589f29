using System.Diagnostics;

using UnityEngine;

using fenlevio.gameplay;

namespace fenlevio.application {
    public static class UnlockableFeatures 
    {
        public static readonly string CITY_UI = "CITY_UI";
        public static readonly string RESOURCES = "RESOURCES";
        public static readonly string CONSTRUCTION_SITES = "CONSTRUCTION_SITES";
        public static readonly string TIERS = "TIERS";
        public static readonly string DAILY_CHALLENGE = "DAILY_CHALLENGE";
        public static readonly string REMOVE_HINGE_BOOST = "REMOVE_HINGE_BOOST";
        public static readonly string FIREBALL_BOOST = "FIREBALL_BOOST";
        public static readonly string BOMB_RUSH_BOOST = "BOMB_RUSH_BOOST";
        public static readonly string AD_WHEEL = "AD_WHEEL";
        public static readonly string COIN_WHEEL = "COIN_WHEEL";
        public static readonly string RECOMMENDED_MISSIONS = "RECOMMENDED_MISSIONS";
        public static readonly string CHARACTER_CUSTOMIZATION = "CHARACTER_CUSTOMIZATION";
        public static readonly string CLAIMED_FACEBOOK_BONUS = "CLAIMED_FACEBOOK_BONUS";
        public static readonly string CENTRAL_PLAY_BUTTON = "CENTRAL_PLAY_BUTTON";


        public static string GetFeatureForBoost(BoostType boostType) {
            switch (boostType) {
                case BoostType.RemoveHinge:
                    return REMOVE_HINGE_BOOST;
                case BoostType.Fireball:
                    return FIREBALL_BOOST;
                case BoostType.BombRush:
                    return BOMB_RUSH_BOOST;
                default:
                    throw new UnityException("No game feature type assigned to boost type: " + boostType);
            }
        }

        [Conditional("SPIRIT_BUBBLES_CI")]
        public static void CI_SanityCheckIfFeatureExists(string feature) {
#if UNITY_EDITOR || SPIRIT_BUBBLES_CI
            StringConstantsHelper.AssertThatMatchingFieldExists(typeof(UnlockableFeatures), feature);
#endif
        }
    }
}
