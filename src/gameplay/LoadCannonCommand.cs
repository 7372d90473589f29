/*
 * Tops up the cannon queue after a shot and hands the current and next bubbles to the cannon
 * engine along with the shots-left count.
 */
using UnityEngine;
using fenlevio.application;

namespace fenlevio.gameplay
{
    public class LoadCannonCommand : BaseNoAllocCommand
    {
        [Inject]
        protected CannonModel _cannonModel;
        [Inject]
        protected ICannonEngine _cannonEngine;
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        public void Execute()
        {
            // A head bubble flagged isShot by ShootBubbleCommand has left the cannon, so it is
            // dropped before refilling.
            if (_cannonModel.CurrentBubble != null && _cannonModel.CurrentBubble.isShot)
            {
                _cannonModel.queue.RemoveAt(0);
            }

            // Fills up to two bubbles without queuing more than shotsLeft: with 1 shot left and an
            // empty queue, one bubble is added and the loop stops because 1 - 1 = 0.
            while (_cannonModel.shotsLeft - _cannonModel.queue.Count > 0
                && _cannonModel.queue.Count < 2)
            {
                var newBubble = SpawnBubble();
                _cannonModel.queue.Add(newBubble);
            }

            _cannonEngine.Load(_cannonModel.CurrentBubble, _cannonModel.NextBubble);
            _cannonEngine.SetShotsLeftDisplay(_cannonModel.shotsLeft);
        }

        CannonBubbleData SpawnBubble()
        {
            var color = _gameplayNoAllocCommands.CalculateNextCannonBubbleColorCommand.Execute();
            var bubbleData = new CannonBubbleData
            {
                color = color
            };
            
            return bubbleData;
        }
    }
}
