/*
 * Prepares the companion for a level as a coroutine. It looks up the companion config for the
 * power-up type, loads the matching Spine character and resets the shared CompanionModel that
 * CollectForCompanionCommand and TrySpawningCompanionPowerUpsCommand read. The gauge UI and the
 * bubble collection sensor are switched off first. They are turned back on only after a successful
 * load, and only if the type allows it. With no config for the type, the companion is disabled and
 * hidden instead.
 */
using System.Collections;
using System.Diagnostics;
using UnityEngine;
using fenlevio.foundation;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace fenlevio.gameplay
{
    public class SetupCompanionCommand : BaseAsyncCommand
    {
        [Inject]
        protected GameplayUISignals _gameplayUISignals;

        [Inject]
        protected CompanionModel _companionModel;

        [Inject]
        protected ICompanionEngine _companionEngine;

        [Inject]
        protected fenlevio.application.ConfigService _configService;

        [Inject]
        protected fenlevio.application.ContentService _contentService;

        [Inject]
        protected FeatureFlags _featureFlags;

        [Inject]
        protected fenlevio.application.UserDataModel _userDataModel;

        [Inject]
        protected ILevelBottomSensorEngine _levelBottomSensorEngine;

        public Coroutine ExecuteAsync(config.PowerUpType powerUpType, string companionId, float fillUpSpeedMultiplier)
        {
            // Callers can yield on the returned Coroutine to wait until the character has loaded
            // and the model is set.
            return _coroutineRunner.StartRoutine(Run(powerUpType, companionId, fillUpSpeedMultiplier));
        }

        IEnumerator Run(config.PowerUpType powerUpType, string companionId, float fillUpSpeedMultiplier)
        {
            var companionsConfig = _configService.GetConfig<config.CompanionsConfig>();
            var companionConfig = companionsConfig.ConfigForType(powerUpType);

            // Because these are switched off first, a missing config or a suppressed type leaves
            // both gauge and sensor off.
            _gameplayUISignals.toUI.setCompanionGaugeEnabled.Dispatch(false);
            _levelBottomSensorEngine.SetBubbleCollectionSensorActive(false);

            if (companionConfig != null)
            {
                var allSpineCharacters = _contentService.ListSpineCharacters();
                // Unknown ids fall back to SeaLion. The error is logged only once the player has
                // unlocked the CITY_UI feature.
                if (!allSpineCharacters.Contains(companionId))
                {
                    if (_userDataModel.GetProgress().IsFeatureUnlocked(application.UnlockableFeatures.CITY_UI))
                    {
                        SBDebug.LogError("Setup Companion with invalid Spine companion id: " + companionId);
                    }
                    companionId = "SeaLion";
                }

                // The prefab id always ends in Gameplay: SeaLion becomes SeaLionGameplay, while
                // SeaLionGameplay stays unchanged.
                var prefabId = companionId.EndsWith("Gameplay") ? companionId : companionId + "Gameplay";

                var characterLoadOperation = _contentService.GetGeneralContentLoader().LoadSpineCharacterOperation(companionId, prefabId);
                yield return characterLoadOperation.Await();

                var spineCharacter = characterLoadOperation.GetResult();
                _companionEngine.SetupWithSpineCharacter(spineCharacter);

                // Collection state is not reset until the character has finished loading.
                _companionModel.isEnabled = true;
                _companionModel.powerUpType = powerUpType;
                // For example, a config fill speed of 2 with a multiplier of 1.5 gives 3, so each
                // collectible adds three times its configured value in CollectForCompanionCommand.
                _companionModel.fillUpSpeed = companionConfig.fillUpSpeed * fillUpSpeedMultiplier;
                _companionModel.collected = 0.0f;
                _companionModel.unspawnedPowerUpsCount = 0;
                _companionModel.neededForSpawn = companionsConfig.neededForSpawnAmount;
                // SuppressSpawn still enables the model, so charge accumulates, but the gauge and
                // sensor stay off.
                if (powerUpType != config.PowerUpType.SuppressSpawn)
                {
                    _gameplayUISignals.toUI.setCompanionPowerUpType.Dispatch(powerUpType);
                    _gameplayUISignals.toUI.setCompanionGaugeProgress.Dispatch(0f);
                    _gameplayUISignals.toUI.setCompanionGaugeEnabled.Dispatch(true);
                    // The sensor also requires a non-default power-up type.
                    if (powerUpType != default(config.PowerUpType))
                    {
                        _levelBottomSensorEngine.SetBubbleCollectionSensorActive(true);
                    }
                }
            }
            else
            {
                _companionModel.isEnabled = false;
                _companionEngine.HideCompanion();
            }
        }

        [Conditional("SPIRIT_BUBBLES_CI")]
        private void CI_OverrideCompanionId(ref string companionId)
        {
            application.DebugCompanionOverrides.GetCompanionOverrideString(_contentService, ref companionId);
        }
    }
}
