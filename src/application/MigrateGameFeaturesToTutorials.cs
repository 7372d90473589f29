/*
 * Migration from format 3 to 4 that converts each entry of the old unlockedFeatures list into a
 * completed tutorial, an unlocked feature, or both. The old list is then emptied. Each case writes
 * through CompleteTutorial and UnlockFeature on the progress object.
 */
using fenlevio.city;

namespace fenlevio.application {
    public class MigrateGameFeaturesToTutorials : BaseMigration<UserProgress> {

        public override int FromFormatVersion { get { return 3; } }
        public override int ToFormatVersion { get { return 4; } }

        public override void Execute(UserProgress data) {
            // Restaurants and BuildRestaurant both map to BUILD_RESTAURANT. MultipleTiers only
            // unlocks TIERS, while the combined CONSTRUCTION_SITES_AND_TIERS tutorial is completed
            // by ConstructionSites.
            foreach (Deprecated_GameFeatureType entry in data.tutorialsProgress.unlockedFeatures) {
                switch (entry) {
                    case Deprecated_GameFeatureType.LaunchLevelFromMap:
                        data.CompleteTutorial(Tutorials.LAUNCH_LEVEL_FROM_MAP);
                        break;
                    // ResourceCollection and ConstructionSites are the two entries that both
                    // complete a tutorial and unlock a feature.
                    case Deprecated_GameFeatureType.ResourceCollection:
                        data.CompleteTutorial(Tutorials.RESOURCE_COLLECTION);
                        data.UnlockFeature(UnlockableFeatures.RESOURCES);
                        break;
                    // The boost entries (RemoveHingeBoost, FireballBoost and BombRushBoost) unlock
                    // a feature and complete no tutorial.
                    case Deprecated_GameFeatureType.RemoveHingeBoost:
                        data.UnlockFeature(UnlockableFeatures.REMOVE_HINGE_BOOST);
                        break;
                    case Deprecated_GameFeatureType.ConstructionSites:
                        data.CompleteTutorial(Tutorials.CONSTRUCTION_SITES_AND_TIERS);
                        data.UnlockFeature(UnlockableFeatures.CONSTRUCTION_SITES);
                        break;
                    case Deprecated_GameFeatureType.MultipleTiers:
                        data.UnlockFeature(UnlockableFeatures.TIERS);
                        break;
                    case Deprecated_GameFeatureType.Restaurants:
                        data.CompleteTutorial(Tutorials.BUILD_RESTAURANT);
                        break;
                    case Deprecated_GameFeatureType.Traders:
                        data.CompleteTutorial(Tutorials.TRADERS);
                        break;
                    case Deprecated_GameFeatureType.Monuments:
                        data.CompleteTutorial(Tutorials.MONUMENTS);
                        break;
                    case Deprecated_GameFeatureType.Factories:
                        data.CompleteTutorial(Tutorials.FACTORIES);
                        break;
                    case Deprecated_GameFeatureType.FireballBoost:
                        data.UnlockFeature(UnlockableFeatures.FIREBALL_BOOST);
                        break;
                    case Deprecated_GameFeatureType.BombRushBoost:
                        data.UnlockFeature(UnlockableFeatures.BOMB_RUSH_BOOST);
                        break;
                    case Deprecated_GameFeatureType.PocketsIntroduction:
                        data.CompleteTutorial(Tutorials.POCKETS_INTRO);
                        break;
                    case Deprecated_GameFeatureType.BuildRestaurant:
                        data.CompleteTutorial(Tutorials.BUILD_RESTAURANT);
                        break;
                    case Deprecated_GameFeatureType.WorldHubAfterMonument:
                        data.CompleteTutorial(Tutorials.WORLDHUB_AFTER_MONUMENT);
                        break;
                    case Deprecated_GameFeatureType.ChooseNextCity:
                        data.CompleteTutorial(Tutorials.CHOOSE_NEXT_CITY);
                        break;
                    case Deprecated_GameFeatureType.NewCityNoResources:
                        data.CompleteTutorial(Tutorials.NEW_CITY_NO_RESOURCES);
                        break;
                    case Deprecated_GameFeatureType.ForceTapSecondMonument:
                        data.CompleteTutorial(Tutorials.FORCE_TAP_SECOND_MONUMENT);
                        break;
                    // An unhandled value is logged as an error together with its name and then
                    // skipped; the loop goes on with the next entry.
                    default:
                        SBDebug.LogError("You should not add new elements to Deprecated_GameFeatureType!", entry.ToString());
                        break;
                }
            }
            // Emptying the old list after conversion means that running this step again would
            // convert nothing.
            data.tutorialsProgress.unlockedFeatures.Clear();
        }
    }
}
