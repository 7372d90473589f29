/*
 * Advances each color sequencer that has bubbles on screen by one step, inside a begin/end
 * gameplay-state-change bracket. Each target bubble takes its rule's next color and plays a
 * color-change transition from its previous color, and the state model is flagged dirty.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class TickColorSequencersCommand : BaseNoAllocCommand
	{
		[Inject]
		protected ColorSequencerModel _colorSequencerModel;

		[Inject]
		protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		[Inject]
		protected GameplayStateModel _gameplayStateModel;

		[Inject]
		protected IBubblesEngine _bubblesEngine;

		public void Execute()
		{
			List<ColorSequencer> colorSequencers = _colorSequencerModel.colorSequencers;
			// The count is read once, so a sequencer added during the loop waits for the next
			// tick.
			int colorSequencersCount = colorSequencers.Count;

			_gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();

			for (int i = 0; i < colorSequencersCount; i++)
			{
				ColorSequencer sequencer = colorSequencers[i];

				if (!sequencer.HasOnScreenBubbles())
				{
					continue;
				}

				sequencer.RefreshTargetBubbles();

				for (int j = 0; j < sequencer.targetBubbles.Count; j++)
				{
					BubbleData bubbleData = sequencer.targetBubbles[j];
					BubbleColor previousColor = bubbleData.color;
					bubbleData.color = sequencer.colorSequencerRule.GetNextColor(bubbleData);

					float transitionDelayFactor = Random.value;
					// Random.value lies in [0, 1], so each bubble's delay falls between 0.3 and
					// 0.4 seconds.
					_bubblesEngine.PlayColorChangeTransition(bubbleData, previousColor, 0.3f + (transitionDelayFactor * 0.1f));
				}

				_gameplayStateModel.isDirty = true;
			}

			_gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
		}
	}
}
