/*
 * Turns color-sequencer configs into live sequencers. For each config it builds one rule, either
 * cannon-based or a fixed list, from the config's color groups mapped to bubble colors. It then
 * creates one ColorSequencer per referenced grid group, with all of them sharing that rule, and
 * registers each one in the model. Bubbles from every targeted group go into one list, so
 * indicators are built in a single call at the end.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class BuildColorSequencersCommand : BaseCommand
	{
		[Inject]
		protected ColorSequencerModel _colorSequencerModel;

		[Inject]
		protected CannonModel _cannonModel;

		[Inject]
		protected BubbleColorModel _bubbleColorModel;

		[Inject]
		protected IBubblesEngine _bubblesEngine;

		public void Execute(IEnumerable<ColorSequencerConfig> colorSequencerConfigs, LevelElementsReferenceMapping referenceMap)
		{
			List<BubbleData> targetBubbles = new List<BubbleData>();

			foreach (ColorSequencerConfig config in colorSequencerConfigs)
			{
				ColorSequencerRule colorSequencerRule;

				if (config.useCannonRule)
				{
					colorSequencerRule = new CannonColorSequencerRule(ResolveColorGroups(config.sequence), _cannonModel);
				}
				else
				{
					colorSequencerRule = new SpecificColorSequencerRule(ResolveColorGroups(config.sequence));
				}

				for (int i = 0; i < config.gridGroupRefs.Count; i++)
				{
					int objectId = config.gridGroupRefs[i];

					// Each ref is an id into the blocks created for this level. The gathered
					// bubbles feed only the indicator list, not the sequencer.
					GridGroupBlock gridGroupBlock = referenceMap.createdGridGroupBlocks[objectId];

					ReadOnlyCollection<GridNodeData> gridNodes = gridGroupBlock.GridNodes;

					for (int c = 0; c < gridNodes.Count; ++c)
					{
						GridNodeData gridNode = gridNodes[c];

						BubbleData bubble = gridNode.BubbleData;
						if (bubble == null)
						{
							// A node without a bubble is logged and skipped, but its group still
							// gets a sequencer.
							SBDebug.LogError("Color Sequencer targeting non-bubble grid node", null);
							continue;
						}
						targetBubbles.Add(bubble);
					}

					ColorSequencer colorSequencer = new ColorSequencer
					{
						colorSequencerRule = colorSequencerRule,
						gridGroup = gridGroupBlock
					};
					colorSequencer.Initialize();
					_colorSequencerModel.colorSequencers.Add(colorSequencer);
				}
			}

			if (targetBubbles.Count > 0)
			{
				_bubblesEngine.BuildColorSequencerIndicators(targetBubbles);
			}
		}

		private BubbleColor[] ResolveColorGroups(ColorGroup[] configSequence)
		{
			BubbleColor[] result = new BubbleColor[configSequence.Length];

			for (int i = 0; i < configSequence.Length; i++)
			{
				result[i] = _bubbleColorModel.groupToColorMap[configSequence[i]];
			}

			return result;
		}
	}
}
