/*
 * Presents several segment files as one level by wrapping their deserializers: the constructor
 * gives each segment its own id range and a row offset so segments stack one after another, and
 * builds combined level properties. Counts, flags and element streams are then answered by
 * querying or concatenating the segments in array order, with mirroring forwarded to all of them.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;

namespace fenlevio.gameplay.config
{
    public class SegmentedLevelConfigByteDeserializer : ILevelConfigByteDeserializer
    {
        private readonly LevelConfigByteDeserializer[] _segmentDeserializers;
        private readonly LevelConfigProperties _levelConfigProperties;

        public SegmentedLevelConfigByteDeserializer(SegmentedLevelProperties segmentedLevelProperties)
        {
            _segmentDeserializers = segmentedLevelProperties.segmentDeserializers;
            var totalNumShots = 0;
            var totalObjectiveGoal = 0;
            var heightWhereBubblesEnd = 2; // start with 2 to account for base start offset
            for (var i = 0; i < _segmentDeserializers.Length; i++)
            {
                var configPackageDeserializer = _segmentDeserializers[i];

                // configure segment setters
                configPackageDeserializer.SetIdOffset(i * 10000);
                // Each segment starts at the running row total, below everything placed before it;
                // segment i's ids shift by i * 10000, leaving segment 0 unshifted since only
                // positive offsets apply.
                configPackageDeserializer.SetLevelOffset(heightWhereBubblesEnd);

                // aggregate config properties
                var segmentHeight = configPackageDeserializer.GetLevelConfigProperties().LevelHeight;
                // Example with heights 4.0 and 2.0: the first starts at row 2 and adds 4 to reach
                // 6, plus a gap of 6 to 12 where the second starts; its 2 rows end the total at
                // 14, with no gap after the last.
                heightWhereBubblesEnd += ConvertToEvenGridHeight(segmentHeight);
                if (i < _segmentDeserializers.Length - 1)
                {
                    heightWhereBubblesEnd += 6;
                }

                var segmentConfigProperties = configPackageDeserializer.GetLevelConfigProperties();
                totalNumShots += segmentConfigProperties.numberOfShots;
                totalObjectiveGoal += segmentConfigProperties.objectiveGoal;
            }

            // A non-positive sum, such as every segment leaving shots at 0, falls back to 42
            // shots.
            if (totalNumShots <= 0)
            {
                totalNumShots = 42;
            }

            // Throws if there are no segments; color probabilities, multipliers, feature overrides
            // and test program all come from the first segment only.
            var firstSegmentConfigProperties = _segmentDeserializers[0].GetLevelConfigProperties();

            _levelConfigProperties = new LevelConfigProperties
            {
                numberOfShots = totalNumShots,
                objectiveType = segmentedLevelProperties.objectiveType,
                objectiveGoal = totalObjectiveGoal,
                designatedCompanion = segmentedLevelProperties.powerUpType,
                heightWhereBubblesEnd = heightWhereBubblesEnd,
                levelColorGroupProbabilties = firstSegmentConfigProperties.levelColorGroupProbabilties,
                pixiesMultiplier = firstSegmentConfigProperties.pixiesMultiplier,
                companionFillUpSpeedMultiplier = firstSegmentConfigProperties.companionFillUpSpeedMultiplier,
                levelFeatureOverrides = firstSegmentConfigProperties.levelFeatureOverrides,
                autoTestProgram = firstSegmentConfigProperties.autoTestProgram,
                cannonSpawningRules = new[]
                {
                    new CannonSpawningRuleConfig
                    {
                        // Segment cannon rules are replaced by one default rule with equal
                        // probability for five entries.
                        repeatedColorsReductionType = RepeatedColorsReductionType.Default,
                        spawningProbabilities = new[] {0.2f, 0.2f, 0.2f, 0.2f, 0.2f}
                    }
                }
            };
        }

        private static int ConvertToEvenGridHeight(float height)
        {
            // Rows are rounded down, then odd counts rounded up: 4.0 gives 4, while 3.0 gives
            // floor(3.46) = 3, raised to 4.
            var h = Mathf.FloorToInt(height / 0.8660254f);
            if (h % 2 == 1)
            {
                h++;
            }

            return h;
        }

        public int CountElementsOfType<T>() where T : BaseIdConfig
        {
            var num = 0;
            for (var i = 0; i < _segmentDeserializers.Length; i++)
            {
                // Sums across segments; segments without that type add 0.
                num += _segmentDeserializers[i].CountElementsOfType<T>();
            }

            return num;
        }

        public bool HasReactiveBouncers()
        {
            // True as soon as any segment reports reactive bouncers.
            for (var i = 0; i < _segmentDeserializers.Length; i++)
            {
                if (_segmentDeserializers[i].HasReactiveBouncers())
                {
                    return true;
                }
            }

            return false;
        }

        public bool HasHelicopters()
        {
            for (var i = 0; i < _segmentDeserializers.Length; i++)
            {
                if (_segmentDeserializers[i].HasHelicopters())
                {
                    return true;
                }
            }

            return false;
        }

        public IEnumerable<T> DeserializeElements<T>() where T : BaseIdConfig, new()
        {
            for (var i = 0; i < _segmentDeserializers.Length; i++)
            {
                var segmentDeserializer = _segmentDeserializers[i];
                // Yields segment 0's elements first, then segment 1's, each already offset and
                // mirrored by its own segment deserializer.
                foreach (var element in segmentDeserializer.DeserializeElements<T>())
                {
                    yield return element;
                }
            }
        }

        public void EnableMirroring()
        {
            for (var i = 0; i < _segmentDeserializers.Length; i++)
            {
                _segmentDeserializers[i].EnableMirroring();
            }
        }

        public LevelConfigProperties GetLevelConfigProperties()
        {
            return _levelConfigProperties;
        }

        public bool IsSegmentedLevel()
        {
            return true;
        }
    }
}
