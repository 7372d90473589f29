/*
 * Checks whether the room at the head of the fire objective's room queue has all of its flammables
 * lit. If it does, everything below the room's delimiter height explodes, and then the room is
 * dequeued and its delimiter opened. The check only peeks at the queue. A room leaves the queue
 * only when it is complete, and the next queued room then becomes the current one.
 */
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class EvaluateRoomCompletionCommand : BaseNoAllocCommand
    {
        [Inject] protected FireObjectiveModel _fireObjectiveModel;
        [Inject] protected GameplayEngines _gameplayEngines;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        public EvaluateRoomCompletionCommand() {}

        public void Execute()
        {
            FireObjectiveRoom room = GetCurrentRoom();

            if (IsRoomComplete(room))
            {
                // This runs while the room is still at the head of the queue; MoveToNextRoom
                // dequeues it afterwards.
                _gameplayNoAllocCommands.ExplodeAllThingsBelowHeightCommand.Execute(room.delimiter.yPosition);
                MoveToNextRoom();
            }
        }

        private FireObjectiveRoom GetCurrentRoom()
        {
            FireObjectiveRoom room = null;

            if (_fireObjectiveModel.roomsQueue.Count > 0)
                room = _fireObjectiveModel.roomsQueue.Peek();

            return room;
        }

        private static bool IsRoomComplete(FireObjectiveRoom room)
        {
            // An empty queue yields null, which never counts as complete. A room with no
            // flammables counts as complete because the loop never clears the flag.
            if (room == null)
                return false;

            bool isRoomComplete = true;

            foreach (var flammable in room.flammables)
            {
                if (!flammable.isLit)
                {
                    isRoomComplete = false; break;
                }
            }

            return isRoomComplete;
        }

        private void MoveToNextRoom()
        {
            FireObjectiveRoom room = _fireObjectiveModel.roomsQueue.Dequeue();
            // Opening the delimiter hides its sprite and disables its collider.
            _gameplayEngines.fireObjectiveEngine.ChangeDelimiterOpenStatus(room.delimiter, true);
        }
    }
}
