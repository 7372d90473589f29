/*
 * Enlarges the flammables of the current room, but only under a Fire objective and only when a
 * room is queued. Growth happens only once no grid node's y position is below the y position of
 * the room's delimiter. Each remaining undestroyed flammable is then grown through the fire
 * objective engine.
 */
using UnityEngine;

using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class GrowFireObjectiveFlammablesCommand : BaseNoAllocCommand
    {
        [Inject] protected LevelModel _levelModel;
        [Inject] protected FireObjectiveModel _fireObjectiveModel;
        [Inject] protected ObjectivesModel _objectivesModel;
        [Inject] protected IGridNodeEngine _gridNodeEngine;
        [Inject] protected GameplayEngines _gameplayEngines;

        public GrowFireObjectiveFlammablesCommand() {}

        public void Execute()
        {
            if (_objectivesModel.objectiveType != ObjectiveType.Fire)
                return;

            FireObjectiveRoom room = GetCurrentRoom();

            if (room == null)
                return;

            bool nodeAboveDelimiter = false;

            float delimiterYPosition = room.delimiter.yPosition;

            for (int i = 0; i < _levelModel.gridNodeList.Count; i++)
            {
                GridNodeData node = _levelModel.gridNodeList[i];
                // Any node with a y below the delimiter's y stops the growth. For example, with
                // the delimiter at y 4, a node at 3.5 blocks it but a node at exactly 4 does not.
                if (_gridNodeEngine.GetGridNodePosition(node).y < delimiterYPosition)
                {
                    nodeAboveDelimiter = true; break;
                }
            }

            if (nodeAboveDelimiter)
                return;

            for (int i = 0; i < room.flammables.Count; i++)
            {
                FireObjectiveFlammableData flammable = room.flammables[i];

                // Destroyed flammables are skipped.
                if (!flammable.isDestroyed)
                    _gameplayEngines.fireObjectiveEngine.GrowFlammable(flammable);
            }
        }

        /// <summary>
        /// Peeks without dequeuing, so the room stays current, and returns null when the queue is
        /// empty.
        /// </summary>
        private FireObjectiveRoom GetCurrentRoom()
        {
            FireObjectiveRoom room = null;

            if (_fireObjectiveModel.roomsQueue.Count > 0)
                room = _fireObjectiveModel.roomsQueue.Peek();

            return room;
        }
    }
}
