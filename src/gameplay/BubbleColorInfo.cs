/*
 * Gathers per-colour bubble statistics. AddBubble is called once per bubble and counts it as
 * on-screen or off-screen, sometimes-fixed or not, and, when on screen, in the top or bottom half;
 * it also counts attached power-ups. Totals are computed on each call, not stored. AddBubble never
 * sets color or biggestColorGroup.
 */
namespace fenlevio.gameplay
{
	public class BubbleColorInfo
	{
		public BubbleColor color;
		public int biggestColorGroup;

		private int _sometimesFixedOnScreen;
		private int _sometimesFixedOffScreen;
		private int _notFixedOnScreen;
		private int _notFixedOffScreen;

		private int _bubblesTopHalfOfscreen;
		private int _bubblesBottomHalfOfscreen;

		private int _powerUpsAttached;

		public int GetSometimesFixedOnScreen()
		{
			return _sometimesFixedOnScreen;
		}

		public int GetSometimesFixedOffScreen()
		{
			return _sometimesFixedOffScreen;
		}

		public int GetNotFixedOnScreen()
		{
			return _notFixedOnScreen;
		}

		public int GetNotFixedOffScreen()
		{
			return _notFixedOffScreen;
		}

		public int GetBubblesTopHalfOfscreen()
		{
			return _bubblesTopHalfOfscreen;
		}

		public int GetBubblesBottomHalfOfscreen()
		{
			return _bubblesBottomHalfOfscreen;
		}

		public int GetPowerUpsAttached()
		{
			return _powerUpsAttached;
		}

		/// <summary>
		/// The two half counters together equal the two on-screen fixed counters, so adding the
		/// off-screen counters counts each added bubble exactly once.
		/// </summary>
		public int GetTotalAmount()
		{
			return GetBubblesOnScreen() + _sometimesFixedOffScreen + _notFixedOffScreen;
		}

		public int GetBubblesOnScreen() {
			return _bubblesTopHalfOfscreen + _bubblesBottomHalfOfscreen;
		}

		public void AddBubble(BubbleData data, float middleOfScreenHeight, float bubbleHeight)
		{
			var onScreen = data.GridNodeData.isOnScreen;
			var hasPowerUp = data.powerUp != null;
			var sometimesFixed = data.IsSometimesFixed;

			// Power-ups are counted whether the bubble is on screen or not.
			if (hasPowerUp)
			{
				_powerUpsAttached++;
			}

			if (onScreen)
			{
				AddBubbleOnScreenHalf(middleOfScreenHeight, bubbleHeight);

				if ( sometimesFixed )
				{
					_sometimesFixedOnScreen++;
				} else {
					_notFixedOnScreen++;
				}
			}
			else
			{
				if ( sometimesFixed )
				{
					_sometimesFixedOffScreen++;
				} else {
					_notFixedOffScreen++;
				}
			}
		}

		private void AddBubbleOnScreenHalf(float middleOfScreenHeight, float bubbleHeight)
		{
			// The comparison is strict, so a bubble exactly at the middle goes to the bottom half:
			// middle 5.0 and height 5.0 count as bottom.
			if (bubbleHeight > middleOfScreenHeight)
			{
				_bubblesTopHalfOfscreen++;
			} else {
				_bubblesBottomHalfOfscreen++;
			}
		}
	}
}
