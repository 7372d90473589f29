/*
 * Recolors a cannon bubble whose color is not completely on screen, if the current rule allows it,
 * using the next-color command to choose the new color. The next bubble is checked first. The
 * current, unshot bubble is checked only when there is no next bubble. Execute returns whether a
 * color changed.
 */
namespace fenlevio.gameplay {
	public class TryMakeCannonBubblesUsefulCommand : BaseNoAllocCommand {
		[Inject] protected CannonModel _cannonModel = null;
		[Inject] protected GameplayStateModel _gameplayStateModel = null;
		[Inject] protected ICannonEngine _cannonEngine = null;
		[Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands = null;

		public bool Execute() {
			bool anyColorChanged = false;
			if (_cannonModel.CurrentCannonRule.IsAllowedToMakeColorUseful) {
				if (_cannonModel.NextBubble != null && ShouldReplaceBubble(_cannonModel.NextBubble)) {
					anyColorChanged = MakeBubbleColorUseful(_cannonModel.NextBubble);
				}
				if (_cannonModel.NextBubble == null && _cannonModel.CurrentBubble != null && !_cannonModel.CurrentBubble.isShot && ShouldReplaceBubble(_cannonModel.CurrentBubble)) {
					anyColorChanged = MakeBubbleColorUseful(_cannonModel.CurrentBubble);
				}
			}
			return anyColorChanged;
		}

		/// <summary>
		/// A bubble qualifies when its color is not completely on screen and the rule's
		/// ContainsColors accepts the visible set.
		/// </summary>
		private bool ShouldReplaceBubble(CannonBubbleData bubble) {
			BubbleColorHashSet visibleColors = _gameplayStateModel.completelyOnScreenColors;
			bool isColorNotVisible = !visibleColors.Contains(bubble.color);
			bool isColorInRule = _cannonModel.CurrentCannonRule.ContainsColors(visibleColors);
			return isColorNotVisible && isColorInRule;
		}

		private bool MakeBubbleColorUseful(CannonBubbleData cannonBubble) {
			bool anyColorChanged = false;
			// With nothing completely on screen the bubble is left as is and false is returned, so
			// the next-color command's grid fallback is never reached from here.
			if (_gameplayStateModel.completelyOnScreenColors.HasAny()) {
				BubbleColor newColor = _gameplayNoAllocCommands.CalculateNextCannonBubbleColorCommand.Execute();
				cannonBubble.color = newColor;
				_cannonEngine.ChangeBubbleColor(cannonBubble);
				anyColorChanged = true;
			}
			return anyColorChanged;
		}
	}
}
