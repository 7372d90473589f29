/*
 * Attaches a hinge to a bubble: it builds hinge data, links hinge and bubble both ways, adds the
 * hinge to the level model's list, and hands it to the engine that matches its type.
 */
using UnityEngine;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class BuildHingeForBubbleCommand : BaseNoAllocCommand
    {
        [Inject]
        protected LevelModel _levelModel;
        [Inject]
        protected IHingesEngine _hingesEngine;
        [Inject]
        protected GameplayEngines _gameplayEngines;

        public BuildHingeForBubbleCommand()
        {
        }

        public void Execute(HingeType hingeType, bool isGolden, BubbleData bubbleData)
        {
            // With None, nothing is built and the bubble's hinge field is left unchanged.
            if (hingeType != HingeType.None)
            {
                // Unlike the bouncer command, the golden flag comes from the caller.
                HingeData hingeData = new HingeData {hingeType = hingeType, connectedBubble = bubbleData, isGolden = isGolden};
                bubbleData.hinge = hingeData;
                _levelModel.hingeDataList.Add(hingeData);
                if (hingeType == HingeType.Helicopter)
                {
                    _gameplayEngines.helicopterHingesEngine.Create(hingeData);
                }
                else if (hingeType == HingeType.Sliding)
                {
                    _gameplayEngines.slidingHingeEngine.Create(hingeData);
                }
                else
                {
                    // Every type other than Helicopter and Sliding goes to the general hinge
                    // engine.
                    _hingesEngine.Create(hingeData);
                }
            }
        }
    }
}
