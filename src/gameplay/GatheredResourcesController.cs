/*
 * Tracks collected bubbles by color group. It listens to the cauldrons engine's bubble-collected
 * signal from construction until deconstruction, and records each collected non-black bubble in
 * the gathered resources model under the group mapped from its color.
 */
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class GatheredResourcesController : BaseCommandController
    {
        [Inject] protected ICauldronsEngine _cauldronsEngine;
        [Inject] protected BubbleColorModel _bubbleColorModel;
        [Inject] protected GatheredResourcesModel _gatheredResourcesModel;
        
        protected override void OnPostConstruct()
        {
            _cauldronsEngine.BubbleCollectedSignal.AddListener(HandleBubbleCollected);
        }

        protected override void OnDeconstruct()
        {
            _cauldronsEngine.BubbleCollectedSignal.RemoveListener(HandleBubbleCollected);
        }
        
        private void HandleBubbleCollected(BubbleData bubbleData)
        {
            // Black bubbles are never recorded, so they add nothing to the gathered resource
            // totals.
            if (bubbleData.color != BubbleColor.Black)
            {
                ColorGroup colorGroup = _bubbleColorModel.ColorGroupFromColor(bubbleData.color);
                _gatheredResourcesModel.CollectBubble(colorGroup);
            }
        }
    }
}
