/*
 * Attaches a hinge to a sliding bouncer: it builds hinge data, links hinge and bouncer both ways,
 * records the hinge in the level model, and creates sliding hinges in their engine.
 */
using UnityEngine;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class BuildHingeForBouncerCommand : BaseNoAllocCommand
    {
        [Inject]
        protected LevelModel _levelModel;
        [Inject]
        protected IHingesEngine _hingesEngine;
        [Inject]
        protected GameplayEngines _gameplayEngines;

        public BuildHingeForBouncerCommand()
        {
        }

        public void Execute(HingeType hingeType, SlidingBouncerData bouncerData)
        {
            // With None, nothing is built and the bouncer's hinge field is left as it was.
            if (hingeType != HingeType.None)
            {
                HingeData hingeData = new HingeData{hingeType = hingeType, connectedBouncer = bouncerData, isGolden = false};
                bouncerData.hinge = hingeData;
                _levelModel.hingeDataList.Add(hingeData);
                // Only sliding hinges get an engine object here; any other type exists just as
                // data.
                if (hingeType == HingeType.Sliding)
                {
                    _gameplayEngines.slidingHingeEngine.Create(hingeData);
                }
            }
        }
    }
}
