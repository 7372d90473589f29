/*
 * Adjusts gameplay start parameters when the monument churn prevention flag is on. It finds the
 * next blocker node after the current node and looks up a churn config for it, which exists only
 * for city-one monuments. With a config, it asks GetChurnPreventionTreatmentValueCommand for a
 * value and writes it to the parameter named by the treatment type. Exceptions are logged, and the
 * parameters keep whatever was already set.
 */
using System;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class AddChurnPreventionToGameplayStartParameters : BaseCommand
    {
        [Inject]
        protected CityModel _cityModel;

        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected FeatureFlags _featureFlags;


        /// <summary>
        /// Passed by ref so the changes reach the caller's copy of the start parameters.
        /// </summary>
        public void Execute(ref GameplayStartParameters gameplayStartParameters)
        {
            NodePath currentNodePath = gameplayStartParameters.tierPath.nodePath;
            if (_featureFlags.monumentChurnPrevention)
            {
                try
                {
                    // The blocker, not the node being played, decides which config and stored
                    // prediction are used.
                    NodePath monumentNodePath = _cityModel.GetNextBlocker(currentNodePath);
                    if (TryGetChurnConfig(monumentNodePath, out BaseChurnPointConfig churnConfig))
                    {
                        GetChurnPreventionTreatmentValueCommand getTreatmentValueCommand = _commandFactory.Get<GetChurnPreventionTreatmentValueCommand>();
                        // The value is 0 when the treatment's conditions are not met, and it is
                        // still written below, so Color, Shots and PixieBuildPercent set their
                        // field to 0 rather than leaving it unchanged.
                        float treatmentValue = getTreatmentValueCommand.Execute(currentNodePath, monumentNodePath, churnConfig);

                        switch (churnConfig.treatmentConfig.treatmentType)
                        {
                            case ChurnPreventionTreatmentType.None:
                                break;

                            case ChurnPreventionTreatmentType.Color:
                                gameplayStartParameters.bubbleColorDifficultyAdjustment = treatmentValue;
                                break;

                            case ChurnPreventionTreatmentType.Shots:
                                gameplayStartParameters.shotCountAdjustmentFactor = treatmentValue;
                                break;

                            case ChurnPreventionTreatmentType.PixieBuildPercent:
                                gameplayStartParameters.pixieBuildPercentOverride = treatmentValue;
                                break;

                            default:
                                // An unhandled treatment type only logs; no parameter is changed.
                                SBDebug.LogError($"No churn prevention treatment application found for: {churnConfig.treatmentConfig.treatmentType}");
                                break;

                        }
                    }
                }
                catch (Exception e)
                {
                    // A failure stops the treatment, but any field already set before it stays
                    // set.
                    SBDebug.LogError(e, "Exception while attempting to apply churn prevention to start parameters");
                }
            }
        }

        /// <summary>
        /// Only a city-one monument entry counts; any other node gives false with a null config.
        /// </summary>
        private bool TryGetChurnConfig(NodePath nodePath, out BaseChurnPointConfig churnConfig)
        {
            ChurnConfig config = _configService.GetConfig<ChurnConfig>();
            if (nodePath.city == 1 && config.TryGetCityOneMonumentChurnConfig(nodePath, out CityOneMonumentChurnConfig cityOneMonumentChurnConfig))
            {
                churnConfig = cityOneMonumentChurnConfig;
                return true;
            }
            churnConfig = null;
            return false;
        }
    }
}
