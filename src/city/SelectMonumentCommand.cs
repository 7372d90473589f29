/*
 * Handles a tap on a monument by picking a dialog from its state: built, locked, or buildable. A
 * built monument shows the end-of-content dialog if it ends the last city, and trivia otherwise. A
 * locked one shows a raccoon speech. For a buildable one an on-demand tutorial may take over;
 * otherwise the build dialog runs, and afterwards an end-of-content dialog or guidance to a new
 * city may follow. Each path finishes by updating missions.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
    public class SelectMonumentCommand : BaseAsyncCommand {
        [Inject] protected CityModel _cityModel;
        [Inject] protected ContentService _contentService;
        [Inject] protected ConfigService _configService;

        public Coroutine ExecuteAsync(NodePath nodePath, string missionId = null) {
            return StartCoroutine(Run(nodePath, missionId));
        }

        private IEnumerator Run(NodePath nodePath, string missionId) {
            _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.City.MONUMENT_SELECTED);

            // These flags are worked out before any dialog opens. isLastMonumentInLastCity needs
            // both an end-of-city building and the last city in the world list.
            bool isLastMonumentInLastCity = _cityModel.IsBuildingEndOfCity(nodePath) && _contentService.GetWorldCities().IsLastCity(nodePath.city);
            bool isUpdateAvailable = IsContentUpdateAvailable();
            bool isCitySplit = _commandFactory.Get<IsCurrentCitySplitCommand>().Execute();

            if (_cityModel.IsBuildingBuilt(nodePath)) {
                if (isLastMonumentInLastCity) {
                    yield return _commandFactory.Get<ShowModalDialogCommand<EndOfContentDialogRoot>>().ExecuteAsync((EndOfContentDialogRoot root) => {
                        root.Configure(isCitySplit, isUpdateAvailable);
                    });
                } else {
                    yield return _commandFactory.Get<ShowModalDialogCommand<AlreadyBuiltTriviaDialogRoot>>().ExecuteAsync((AlreadyBuiltTriviaDialogRoot dialog) => {
                        dialog.Configure(nodePath);
                    });
                }

                _commandFactory.Get<UpdateMissionsCommand>().Execute();
                yield break;
            }

            if (!_cityModel.IsBuildingUnlocked(nodePath)) {
                yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(CharacterType.Raccoon, L.Format(LocaKeys.CITY_monument_locked_popup));

                _commandFactory.Get<UpdateMissionsCommand>().Execute();
                yield break;
            }

            var onDemandTutorialCommand = _commandFactory.Get<TryShowingOnDemandTutorialCommand<MonumentNotEnoughResourcesTutorialCommand.Data>>();
            yield return onDemandTutorialCommand.ExecuteAsync(new MonumentNotEnoughResourcesTutorialCommand.Data {
                nodePath = nodePath
            });

            // When the tutorial was shown, it replaces the build dialog for this tap.
            if (onDemandTutorialCommand.DidShowTutorial) {
                _commandFactory.Get<UpdateMissionsCommand>().Execute();
                yield break;
            }

            yield return _commandFactory.Get<ShowBuildDialogCommand<BuildMonumentDialogRoot>>().ExecuteAsync(nodePath, missionId);

            // Checked again after the build dialog closes, so the end-of-content dialog appears
            // only if the monument was built during that dialog.
            if (_cityModel.IsBuildingBuilt(nodePath) && isLastMonumentInLastCity) {
                yield return _commandFactory.Get<ShowModalDialogCommand<EndOfContentDialogRoot>>().ExecuteAsync((EndOfContentDialogRoot root) => {
                    root.Configure(isCitySplit, isUpdateAvailable);
                });

                _commandFactory.Get<UpdateMissionsCommand>().Execute();
                yield break;
            }

            var shouldGuideToNextCityCommand = _commandFactory.Get<IsGuideToNewCityRequiredCommand>();
            if (shouldGuideToNextCityCommand.Execute()) {
                yield return _commandFactory.Get<GuidePlayerToNewCityCommand>().ExecuteAsync();
            }

            _commandFactory.Get<UpdateMissionsCommand>().Execute();
        }

        /// <summary>
        /// Returns true when the locally loaded content version is lower than latestContentVersion
        /// from the general config.
        /// </summary>
        private bool IsContentUpdateAvailable() {
            GeneralConfig generalConfig = _configService.GetConfig<GeneralConfig>();
            var contentVersionInConfig = Versioning.Version.GetVersionFromString(generalConfig.latestContentVersion);
            var currentContentVersion = Versioning.Version.Load();

            bool isContentUpdateAvailable = currentContentVersion.IsLowerThan(contentVersionInConfig);
            return isContentUpdateAvailable;
        }
    }
}
