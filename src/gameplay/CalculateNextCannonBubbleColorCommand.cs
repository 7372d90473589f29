/*
 * Picks the next cannon bubble color by passing the current rule the set of colors completely on
 * screen. When that set is empty, it falls back to colors of the first bubbles in the level grid
 * list. With preventDoubleColors on, the current bubble's color is passed as one to avoid. Both
 * sets are reused fields, so their contents change on the next call.
 */
namespace fenlevio.gameplay {
	public class CalculateNextCannonBubbleColorCommand : BaseNoAllocCommand {
		[Inject] protected CannonModel _cannonModel = null;
		[Inject] protected GameplayStateModel _gameplayStateModel = null;
		[Inject] protected LevelModel _levelModel = null;
		[Inject] protected ICannonEngine _cannonEngine = null;
		[Inject] protected FeatureFlags _featureFlags = null;

		private const int MAX_BUBBLE_CHECK_COUNT = 11;
		private readonly BubbleColorHashSet _reusableUpcomingOffscreenColors = new BubbleColorHashSet();
		private readonly BubbleColorHashSet _reusableColorsToAvoid = new BubbleColorHashSet();

		public BubbleColor Execute() {
			BubbleColorHashSet onScreenColors = _gameplayStateModel.completelyOnScreenColors;
			if (!onScreenColors.HasAny()) {
				onScreenColors = GatherUpcomingOffscreenColors();
			}

			_reusableColorsToAvoid.Clear();
			if (_featureFlags.preventDoubleColors && _cannonModel.CurrentBubble != null) {
				_reusableColorsToAvoid.Add(_cannonModel.CurrentBubble.color);
			}
			BubbleColor nextColor = _cannonModel.CurrentCannonRule.GetNextColor(onScreenColors, _reusableColorsToAvoid);
			return nextColor;
		}

		/// <summary>
		/// Walks grid nodes in list order and stops after 11 occupied nodes, so at most 11 colors
		/// are gathered, fewer when colors repeat; an empty grid gives an empty set.
		/// </summary>
		private BubbleColorHashSet GatherUpcomingOffscreenColors() {
			int bubbleCheckCount = 0;
			_reusableUpcomingOffscreenColors.Clear();
			for (int i = 0; i < _levelModel.gridNodeList.Count; i++) {
				GridNodeData node = _levelModel.gridNodeList[i];
				if (node.BubbleData != null) {
					_reusableUpcomingOffscreenColors.Add(node.BubbleData.color);
					bubbleCheckCount++;
					if (bubbleCheckCount >= MAX_BUBBLE_CHECK_COUNT) {
						break;
					}
				}
			}
			return _reusableUpcomingOffscreenColors;
		}
	}
}
