/*
 * Turns balloon height into objective progress in whole units, counting only gains beyond the best
 * so far.
 */
using UnityEngine;
using fenlevio.gameplay.config;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class UpdateObjectiveBalloonProgressCommand : BaseNoAllocCommand
	{
		[Inject] protected ObjectiveBalloonModel _objectiveBalloonModel;
		[Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		public void Execute(float height)
		{
			// Ceiling rounds up: 3.2 becomes 4, so with a stored best of 2 the objective gains 2
			// and the best becomes 4.
			int roundedHeight = (int)Mathf.Ceil(height);

			if (roundedHeight > _objectiveBalloonModel.currentHighestHeight)
			{
				int heightDifference = roundedHeight - _objectiveBalloonModel.currentHighestHeight;
				_gameplayNoAllocCommands.UpdateObjectiveCommand.Execute(ObjectiveType.Balloon, heightDifference);
				_objectiveBalloonModel.currentHighestHeight = roundedHeight;
			}
		}
	}
}
