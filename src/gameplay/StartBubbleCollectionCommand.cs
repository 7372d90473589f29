/*
 * Plays a bubble collection animation inside a coroutine and then credits the collection. Color,
 * position, rotation, velocity and the anti-gravity flag are read before the animation starts, so
 * they hold the values from the moment of collection. When the UI routine finishes, a non-black
 * bubble adds to gathered resources for its color group. The companion power-up command then runs
 * with the same data.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;


namespace fenlevio.gameplay
{
    public class StartBubbleCollectionCommand : BaseNoAllocCommand
    {
        [Inject]
        protected ICoroutineRunner _coroutineRunner;
        [Inject]
        protected IBubblesEngine _bubblesEngine;
        [Inject]
        protected BubbleColorModel _bubbleColorModel;
        [Inject]
        protected GatheredResourcesModel _gatheredResourcesModel;
        [Inject]
        protected CommandFactory _commandFactory;
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        public void Execute (BubbleData data)
        {
            // Execute returns at once, and the collection work continues over later frames inside
            // the coroutine.
            _coroutineRunner.StartRoutine (CollectBubbleRoutine (data));
        }

        IEnumerator CollectBubbleRoutine (BubbleData data)
        {
            BubbleColor bubbleColor = data.color;
            Vector2 bubblePosition = _bubblesEngine.GetBubblePosition(data);
            Quaternion bubbleRotation = _bubblesEngine.GetBubbleRotation (data);
            Vector2 bubbleVelocity = _bubblesEngine.GetBubbleVelocity(data);
            // A bubble counts as floaty when its grid node carries anti-gravity data.
            bool isFloaty = data.GridNodeData.antiGravityData != null;

            var gameplayUiRoot = SceneRoot.GetInstance<GameplayUIRoot> ();

            // Yielding on the UI routine holds back the resource credit until the animation
            // completes.
            yield return gameplayUiRoot.StartBubbleCollection (bubbleColor, bubblePosition, bubbleRotation, bubbleVelocity, isFloaty);

            // A black bubble skips the resource credit but still reaches the companion command
            // below.
            if(data.color != BubbleColor.Black)
            {
                var colorGroup = _bubbleColorModel.ColorGroupFromColor(data.color);
                _gatheredResourcesModel.CollectBubble(colorGroup);
            }

            _gameplayNoAllocCommands.CollectForAndTrySpawningCompanionPowerUpsCommand.Execute(data);
        }
    }
}
