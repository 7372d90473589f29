using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay;
using fenlevio.gameplay.config;



namespace fenlevio
{
	namespace listofscreens
	{
		public class MockBubbleColorModel : BubbleColorModel
		{
			public MockBubbleColorModel()
			{
				// The five groups map in order to Blue, Green, Orange, Pink and Purple, so Group_1
				// resolves to Green.
				groupToColorMap = new System.Collections.Generic.Dictionary<gameplay.config.ColorGroup, gameplay.BubbleColor>()
				{
					{ gameplay.config.ColorGroup.Group_0, gameplay.BubbleColor.Blue },
					{ gameplay.config.ColorGroup.Group_1, gameplay.BubbleColor.Green },
					{ gameplay.config.ColorGroup.Group_2, gameplay.BubbleColor.Orange },
					{ gameplay.config.ColorGroup.Group_3, gameplay.BubbleColor.Pink },
					{ gameplay.config.ColorGroup.Group_4, gameplay.BubbleColor.Purple },
				};
			}
		}

		public class MockFacebookModel : FacebookModel
		{
			public MockFacebookModel()
			{
			}
		}

		public class MockGameplayStateModel : GameplayStateModel
		{
			public MockGameplayStateModel()
			{
				var bubbles = new System.Collections.Generic.List<gameplay.BubbleData>()
				{
					new gameplay.BubbleData()
					{
						color = gameplay.BubbleColor.Green,
						state = gameplay.BubbleState.Grid
					}
				};

				// The same list instance backs both collections, so changing one changes the
				// other.
				onScreenBubbles = bubbles;
				completelyOnScreenBubbles = bubbles;

				// Holds only Green, matching the one bubble above.
				completelyOnScreenColors = new gameplay.BubbleColorHashSet();
				completelyOnScreenColors.Add(gameplay.BubbleColor.Green);
			}
		}

		public class MockUserDataModel : UserDataModel
		{
			public MockUserDataModel()
			{
			}

			public UserInventory GetWritableInventory()
			{
				// The `as` cast gives null when the base inventory is not a UserInventory.
				return GetInventory() as UserInventory;
			}

			public UserProgress GetWritableProgress()
			{
				return GetProgress() as UserProgress;
			}
		}
	}
}
