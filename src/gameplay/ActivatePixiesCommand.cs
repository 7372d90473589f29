/*
 * Detaches a pixie from its host bubble and hands it to the pixie engine, but only when the pixie
 * feature flag is on and a pixie engine exists. A pixie whose host is not falling is activated and
 * added to the model's active list. A pixie whose host is falling is destroyed instead.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
    public class ActivatePixiesCommand : BaseNoAllocCommand
    {
        [Inject]
        protected GameplayEngines _gameplayEngines;
        [Inject]
        protected PixiesModel _pixiesModel;
        [Inject]
        protected FeatureFlags _featureFlags;

        public void Execute(PixiesData pixieData)
        {
            // With the flag off or no engine the call does nothing, so the pixie is neither
            // activated nor destroyed.
            if (_featureFlags.pixies && _gameplayEngines.pixiesEngine != null)
            {
                if (!pixieData.hostBubbleData.IsFalling)
                {
                    pixieData.hostBubbleData = null;
                    _gameplayEngines.pixiesEngine.ActivatePixie(pixieData);
                    _pixiesModel.activePixies.Add(pixieData);
                }
                else
                {
                    _gameplayEngines.pixiesEngine.DestroyPixie(pixieData);
                }
            }
        }
    }
}
