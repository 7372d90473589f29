/*
 * Brings stored city progress into line with the furthest unlocked main-branch level. Execute
 * reads that level once and applies city-wide unlocks for cities past the first. It then walks
 * levels from 1 upward on the same city and branch, recording blocking buildings and the features
 * earned by beaten tiers. After that it completes city tutorials whose trigger is already met,
 * unlocks features for boosts already owned, ensures a last revealed monument is set, and hands
 * the max path to the time-lock command. Progress changes go through transactions passed to the
 * user data model.
 */
using System.Linq;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;
using fenlevio.gameplay;
using fenlevio.gameplay.config;

namespace fenlevio.city {
    public class CityProgressEnsureIntegrityCommand : BaseCommand {
        [Inject] protected CityModel _cityModel;
        [Inject] protected CityTutorialsModel _cityTutorialsModel;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ConfigService _configService;

        /// <summary>
        /// The max path is read once and reused for the loop and the time-lock step.
        /// EnsureLastRevealedMonument reads it again on its own.
        /// </summary>
        public void Execute() {
            NodePath maxLevelNodePath = _cityModel.GetLastUnlockedMainBranchLevelPath();
            int maxLevel = maxLevelNodePath.level;

            AddEmptyResourceEntriesAfterSF();
            UnlockPriorCityFeatures();

            // The loop runs up to and including maxLevel, but both per-level helpers return early
            // at level >= maxLevel, so only levels below it change anything. Example: with
            // maxLevel 4, levels 1, 2 and 3 are processed.
            for (int i = 1; i <= maxLevel; i++) {
                NodePath nodePath = new NodePath(maxLevelNodePath.city, maxLevelNodePath.branch, i);
                UnlockBlockingNodeIfNeeded(nodePath, maxLevel);
                UnlockCurrentCityGameplayFeatures(nodePath, maxLevel);
            }

            UnlockCityTutorials();
            UnlockBoostsIfAlreadyInInventory();
            EnsureLastRevealedMonument();
            DiscardPastTimeLocks(maxLevelNodePath);
        }

        private void DiscardPastTimeLocks(NodePath maxLevelNodePath) {
            var command = _commandFactory.Get<UnlockTimeLockedContentCommand>();
            command.Execute(maxLevelNodePath);
        }

        private void EnsureLastRevealedMonument() {
            // Runs only when no valid last revealed monument is stored. In that case the next
            // blocker after the current max level is written as the last revealed monument.
            if (!_commandFactory.Get<GetLastRevealedMonumentCommand>().Execute().IsValid()) {
                NodePath searchStart = _cityModel.GetLastUnlockedMainBranchLevelPath();
                NodePath nextMonument = _cityModel.GetNextBlocker(searchStart);
                _commandFactory.Get<UpdateLastRevealedMonumentCommand>().Execute(nextMonument);
            }
        }

        private void AddEmptyResourceEntriesAfterSF() {
            // Only cities with an index above 1 get this transaction; in city 1 nothing is added
            // here.
            if (_cityModel.GetCityIndex() > 1) {
                _userDataModel.ModifyProgress(new UnlockAllResourcesInCityTransaction(_cityModel.GetCityIndex()));
            }
        }

        private void UnlockBlockingNodeIfNeeded(NodePath nodePath, int to) {
            if (nodePath.level >= to) { // should never be >
                return;
            }

            // When the model reports a blocking node at this path, a building progress entry is
            // created for it through a transaction.
            BaseCityNodeConfig blockerNodeConfig = _cityModel.GetBlockingNodeAt(nodePath);
            if (blockerNodeConfig != null) {
                _userDataModel.ModifyProgress(new UnlockBuildingForIntegrityTransaction(nodePath));
            }
        }

        /// <summary>
        /// Creates an empty BuildingProgress at the path only when none exists. Existing progress
        /// is never overwritten, and running the check again changes nothing.
        /// </summary>
        private class UnlockBuildingForIntegrityTransaction : BaseCityProgressTransaction {
            private readonly NodePath _nodePath;

            public UnlockBuildingForIntegrityTransaction(NodePath nodePath) {
                _nodePath = nodePath;
            }

            public override void Execute(CityProgress progress) {
                var buildingProgress = progress.GetBuildingProgress(_nodePath);
                if (buildingProgress == null) {
                    progress.SetBuildingProgress(_nodePath, new BuildingProgress());
                }
            }

            /// <summary>
            /// The city this transaction applies to is taken from the node path itself.
            /// </summary>
            public override int CityIndex => _nodePath.city;
        }

        private void UnlockPriorCityFeatures() {
            // Cities after the first get these eight features unlocked without any level check.
            // City 1 gets none of them here.
            if (_cityModel.GetCityIndex() > 1) { // HACK for first city split!
                _userDataModel.ModifyProgress(new UnlockFeatureTransaction(UnlockableFeatures.CITY_UI));
                _userDataModel.ModifyProgress(new UnlockFeatureTransaction(UnlockableFeatures.RESOURCES));
                _userDataModel.ModifyProgress(new UnlockFeatureTransaction(UnlockableFeatures.CONSTRUCTION_SITES));
                _userDataModel.ModifyProgress(new UnlockFeatureTransaction(UnlockableFeatures.TIERS));
                _userDataModel.ModifyProgress(new UnlockFeatureTransaction(UnlockableFeatures.DAILY_CHALLENGE));
                _userDataModel.ModifyProgress(new UnlockFeatureTransaction(UnlockableFeatures.REMOVE_HINGE_BOOST));
                _userDataModel.ModifyProgress(new UnlockFeatureTransaction(UnlockableFeatures.FIREBALL_BOOST));
                _userDataModel.ModifyProgress(new UnlockFeatureTransaction(UnlockableFeatures.BOMB_RUSH_BOOST));
            }
        }

        private void UnlockCurrentCityGameplayFeatures(NodePath nodePath, int to) {
            if (nodePath.level >= to) { // should never be >
                return;
            }

            LevelNodeConfig levelNodeConfig = _cityModel.GetCityConfig().GetLevelNodeConfig(nodePath);

            // Tiers are indexed from 0. Example: 2 tiers beaten collects the tutorials of tiers[0]
            // and tiers[1].
            int tiersBeaten = _cityModel.GetTiersBeaten(nodePath);
            for (int i = 0; i < tiersBeaten; i++) {
                List<TutorialName> tiersFeatures = levelNodeConfig.tiers[i].tutorials;
                foreach (var t in tiersFeatures) {
                    string unlockableFeature = ConvertGameplayTutorialToUnlockableFeature(t);
                    // Null means the tutorial maps to no feature. Features already unlocked are
                    // skipped, so UnlockFeatureCommand runs only for missing ones.
                    if (unlockableFeature != null && !_userDataModel.GetProgress().IsFeatureUnlocked(unlockableFeature)) {
                        _commandFactory.Get<UnlockFeatureCommand>().Execute(unlockableFeature);
                    }
                }
            }
        }

        /// <summary>
        /// The purchase and popup tutorials for the same boost map to one feature. The
        /// unlimited-boost popups are listed explicitly to map to nothing.
        /// </summary>
        private string ConvertGameplayTutorialToUnlockableFeature(TutorialName tutorial) {
            switch (tutorial) {
                case TutorialName.PurchaseRemoveHingeBoost:
                case TutorialName.PopupRemoveHingeBoost:
                    return UnlockableFeatures.REMOVE_HINGE_BOOST;
                case TutorialName.PurchaseFireballBoost:
                case TutorialName.PopupFireballBoost:
                    return UnlockableFeatures.FIREBALL_BOOST;
                case TutorialName.PurchaseBombRushBoost:
                case TutorialName.PopupBombRushBoost:
                    return UnlockableFeatures.BOMB_RUSH_BOOST;

                case TutorialName.PopupUnlimitedRemoveHingeBoost:
                case TutorialName.PopupUnlimitedFireballBoost:
                case TutorialName.PopupUnlimitedBombRushBoost:
                    return null;

                default:
                    // Any other tutorial whose name contains "boost", in any letter case, is
                    // logged as unmapped. It still returns null and unlocks nothing.
                    if (tutorial.ToString().Contains("boost", System.StringComparison.OrdinalIgnoreCase)) {
                        SBDebug.LogError("Integrity check, forgot to map a gameplay feature to: " + tutorial);
                    }
                    return null;
            }
        }

        private void UnlockBoostsIfAlreadyInInventory() {
            UnlockBoostIfAlreadyInInventory(BoostType.BombRush);
            UnlockBoostIfAlreadyInInventory(BoostType.Fireball);
            UnlockBoostIfAlreadyInInventory(BoostType.RemoveHinge);
        }

        private void UnlockBoostIfAlreadyInInventory(BoostType type) {
            // Owning at least one boost of the type is enough; an amount of 0 leaves the feature
            // untouched.
            if (_userDataModel.GetInventory().GetBoostAmount(type) > 0) {
                string feature = UnlockableFeatures.GetFeatureForBoost(type);
                _commandFactory.Get<UnlockFeatureCommand>().Execute(feature);
            }
        }

        private void UnlockCityTutorials() {
            foreach (CityNodeTutorial nodeTutorial in _cityTutorialsModel.nodeTutorials) {
                // A LevelUnlocked tutorial counts as done once at least one tier of its level is
                // beaten. Both building triggers count as done once the building is built. Any
                // other trigger throws, which stops the rest of Execute.
                switch (nodeTutorial.trigger) {
                    case CityNodeTutorial.Trigger.LevelUnlocked: {
                            if (_cityModel.GetTiersBeaten(nodeTutorial.path) > 0) {
                                _commandFactory.Get<CompleteCityTutorialWithFeaturesCommand>().Execute(nodeTutorial);
                            }
                        }
                        break;
                    case CityNodeTutorial.Trigger.BuildingUnlocked:
                    case CityNodeTutorial.Trigger.BuildingHasEnoughBuilders: {
                            if (_cityModel.IsBuildingBuilt(nodeTutorial.path)) {
                                _commandFactory.Get<CompleteCityTutorialWithFeaturesCommand>().Execute(nodeTutorial);
                            }
                        }
                        break;
                    default:
                        throw new UnityEngine.UnityException("Unsupported trigger type: " + nodeTutorial.trigger);
                }
            }
        }
    }
}
