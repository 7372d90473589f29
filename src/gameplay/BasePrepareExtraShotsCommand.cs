/*
 * Prepares bubble-color data that a derived command uses to offer extra shots. PrepareList records
 * per-color statistics for the colors the current cannon rule allows, PrepareRatings scores those
 * colors from on-screen and grid bubbles, and CreateRandomPackage draws four colors into a priced
 * package. State is held in the protected lists _cannonColorInfo and _colorRatings. GetRandomColor
 * reads _colorRatings, so PrepareRatings must run before it or before CreateRandomPackage.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;
using UnityEngine;

namespace fenlevio.gameplay
{
    public class BasePrepareExtraShotsCommand : BaseCommand
    {
        /// <summary>
        /// Pairs one color with a float score that starts at zero and is raised by IncreaseRating.
        /// </summary>
        protected class WeightedBubbleColor
        {
            public WeightedBubbleColor(BubbleColor color)
            {
                Color = color;
                Weight = 0;
            }

            public BubbleColor Color { get; private set; }
            public float Weight { get; set; }
        }

        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected GameplayStateModel _gameplayStateModel;

        [Inject]
        protected FeatureFlags _featureFlags;

        [Inject]
        protected LevelModel _levelModel;

        [Inject]
        protected CannonModel _cannonModel;

        [Inject]
        protected IGridNodeEngine _gridNodeEngine;

        [Inject]
        protected ILevelScrollEngine _levelScrollEngine;

        [Inject]
        protected GridNodeHashSetPool _gridNodeHashSetPool;

        /// <summary>
        /// PrepareList appends to this list and never resets it. It holds entries only for colors
        /// the current cannon rule contains.
        /// </summary>
        protected readonly List<BubbleColorInfo> _cannonColorInfo = new List<BubbleColorInfo>();
        /// <summary>
        /// This list is replaced on every PrepareRatings call and stays null until the first one.
        /// </summary>
        protected List<WeightedBubbleColor> _colorRatings;

        /// <summary>
        /// PrepareRatings adds one of these per bubble. The on-screen values are larger than the
        /// values added for the whole grid list.
        /// </summary>
        private const float WEIGHT_ONSCREEN_BUBBLE = 0.1f;
        private const float WEIGHT_ONSCREEN_HINGED_BUBBLE = 0.5f;
        private const float WEIGHT_OFFSCREEN_BUBBLE = 0.02f;
        private const float WEIGHT_OFFSCREEN_HINGED_BUBBLE = 0.09f;

        /// <summary>
        /// One flood-fill instance is reused for every group found during FillListValues.
        /// </summary>
        private readonly ColorFloodFill _colorFill = new ColorFloodFill();

        /// <summary>
        /// Goes through every BubbleColor value, keeps the ones the cannon rule contains, then
        /// scans the grid to fill their statistics.
        /// </summary>
        protected void PrepareList()
        {
            List<BubbleColor> colors = EnumUtils.GetValues<BubbleColor>();

            for (int i = 0; i < colors.Count; i++)
            {
                BubbleColor color = colors[i];
                if (_cannonModel.CurrentCannonRule.ContainsColor(color))
                {
                    _cannonColorInfo.Add(new BubbleColorInfo { color = color });
                }
            }
            FillListValues();
        }

        private void FillListValues()
        {
            // Both the screen middle and each node's y position are passed to AddBubble.
            float screenMiddleY = _levelScrollEngine.GetCurrentScreenMiddleY();
            HashSet<GridNodeData> validatedNodes = new HashSet<GridNodeData>();
            HashSet<GridNodeData> foundNodes = new HashSet<GridNodeData>();

            // A node is flood-filled only if no earlier fill already reached it, so each connected
            // group is measured once. biggestColorGroup keeps the largest size: red groups of 3
            // and then 5 leave it at 5.
            foreach (GridNodeData node in _levelModel.gridNodeList)
            {
                float distanceToMiddle;
                distanceToMiddle = _gridNodeEngine.GetGridNodePosition(node).y;

                BubbleData bubble = node.BubbleData;
                if (bubble != null)
                {
                    BubbleColorInfo availableColor = GetAvailableBubbleColorInfo(bubble.color);
                    if (availableColor != null)
                    {
                        availableColor.AddBubble(bubble, screenMiddleY, distanceToMiddle);
                        if (!validatedNodes.Contains(node))
                        {
                            _colorFill.FillFrom(node, foundNodes);
                            validatedNodes.UnionWith(foundNodes);

                            if (foundNodes.Count > availableColor.biggestColorGroup)
                            {
                                availableColor.biggestColorGroup = foundNodes.Count;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for colors the cannon cannot fire, and FillListValues skips those bubbles.
        /// </summary>
        private BubbleColorInfo GetAvailableBubbleColorInfo(BubbleColor color)
        {
            return _cannonColorInfo.Find(x => x.color == color);
        }

        /// <summary>
        /// Only colors that are completely on screen and allowed by the cannon get entries, and
        /// bubbles of any other color add nothing.
        /// </summary>
        protected void PrepareRatings()
        {
            _colorRatings = new List<WeightedBubbleColor>();

            foreach (BubbleColor color in _gameplayStateModel.completelyOnScreenColors)
            {
                if (_cannonModel.CurrentCannonRule.ContainsColor(color))
                {
                    _colorRatings.Add(new WeightedBubbleColor(color));
                }
            }

            foreach (BubbleData bubbleData in _gameplayStateModel.completelyOnScreenBubbles)
            {
                if (bubbleData.IsSometimesFixed)
                {
                    IncreaseRating(bubbleData.color, WEIGHT_ONSCREEN_BUBBLE);
                }
                else
                {
                    IncreaseRating(bubbleData.color, WEIGHT_ONSCREEN_HINGED_BUBBLE);
                }
            }

            // Every bubble in the grid list adds its small weight. A red entry with one
            // IsSometimesFixed on-screen bubble and three grid bubbles without that flag ends at
            // 0.1 + 3 × 0.09 = 0.37.
            foreach (GridNodeData gridNode in _levelModel.gridNodeList)
            {
                if (gridNode.BubbleData != null)
                {
                    if (gridNode.BubbleData.IsSometimesFixed)
                    {
                        IncreaseRating(gridNode.BubbleData.color, WEIGHT_OFFSCREEN_BUBBLE);
                    }
                    else
                    {
                        IncreaseRating(gridNode.BubbleData.color, WEIGHT_OFFSCREEN_HINGED_BUBBLE);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the value to every entry with a matching color. A color with no entry is left
        /// unchanged.
        /// </summary>
        private void IncreaseRating(BubbleColor color, float value)
        {
            for (int i = 0; i < _colorRatings.Count; i++)
            {
                if (_colorRatings[i].Color == color)
                {
                    _colorRatings[i].Weight += value;
                }
            }
        }

        /// <summary>
        /// With the flag off and at least one rated color, this picks a uniform index; the int
        /// overload of Random.Range excludes its upper bound. Otherwise the cannon rule chooses,
        /// given the on-screen colors and a new empty set.
        /// </summary>
        protected BubbleColor GetRandomColor()
        {
            if (!_featureFlags.extraShotsRulesImprovement && _colorRatings.Count > 0)
            {
                return _colorRatings[Random.Range(0, _colorRatings.Count)].Color;
            }

            return _cannonModel.CurrentCannonRule.GetNextColor(_gameplayStateModel.completelyOnScreenColors, new BubbleColorHashSet());
        }

        /// <summary>
        /// Each of the four slots is drawn independently, so colors may repeat. The price comes
        /// from ExtraShotsConfig.randomCost.
        /// </summary>
        protected ExtraShotsPackageConfig CreateRandomPackage()
        {
            return new ExtraShotsPackageConfig
            {
                packageName = "random",
                colors = new[]
                {
                    GetRandomColor(),
                    GetRandomColor(),
                    GetRandomColor(),
                    GetRandomColor()
                },
                price = _configService.GetConfig<ExtraShotsConfig>().randomCost
            };
        }
    }
}
