/*
 * Recolors a waiting cannon bubble to a color that is fully on screen, when the current cannon
 * rule allows it. Execute checks the next bubble first and falls back to the current bubble only
 * when there is no next bubble; the new color is written to the bubble data and then passed to the
 * cannon engine.
 */
using System;
using UnityEngine;


using fenlevio.gameplay;

namespace fenlevio.gameplay
{
	public class MakeCannonBubblesUsefulCommand : BaseNoAllocCommand
	{
		[Inject]protected CannonModel _cannonModel;
		[Inject]protected GameplayStateModel _gameplayStateModel;
		[Inject]protected ICannonEngine _cannonEngine;

		public MakeCannonBubblesUsefulCommand ()
		{
		}

		public void Execute ()
		{
			if (_cannonModel.CurrentCannonRule.IsAllowedToMakeColorUseful) {

				if (_cannonModel.NextBubble != null && ShouldReplaceBubble (_cannonModel.NextBubble))
					MakeBubbleColorUseful (_cannonModel.NextBubble);
					
				if (_cannonModel.NextBubble == null && _cannonModel.CurrentBubble != null && ShouldReplaceBubble (_cannonModel.CurrentBubble))
					MakeBubbleColorUseful (_cannonModel.CurrentBubble);
			}
		}
			
		private bool ShouldReplaceBubble(CannonBubbleData bubble)
		{
			BubbleColorHashSet completelyOnScreenColors = _gameplayStateModel.completelyOnScreenColors;
			// A bubble needs replacing only if its color is missing from the on-screen set and the
			// rule can supply one of those colors.
			bool colorNotUseful = !completelyOnScreenColors.Contains (bubble.color);
			bool hasUsefulColors = _cannonModel.CurrentCannonRule.ContainsColors (completelyOnScreenColors);

			return colorNotUseful && hasUsefulColors;
		}

		private void MakeBubbleColorUseful (CannonBubbleData cannonBubble)
		{
			// Skips recoloring entirely when no color is fully on screen.
			if (_gameplayStateModel.completelyOnScreenColors.HasAny ()) {
				BubbleColor colorToSet = _cannonModel.CurrentCannonRule.GetNextColor (_gameplayStateModel.completelyOnScreenColors, new BubbleColorHashSet ());
				// The color is set on the data before ChangeBubbleColor receives that same object.
				cannonBubble.color = colorToSet;
				_cannonEngine.ChangeBubbleColor (cannonBubble);
			}
		}
	}
}
