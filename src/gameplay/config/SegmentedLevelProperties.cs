using System;

namespace fenlevio.gameplay.config
{
    /// <summary>
    /// What a segmented level name asks for. The name is "!!!SEG:" followed by fields separated
    /// by '|': the objective (its prefix letter first, as ObjectiveTypeHelper reads it), the
    /// designated companion power-up (a PowerUpType name, empty for None), then the names of the
    /// segments from the bottom of the level up, e.g. "!!!SEG:H|Bomb|easy_a|easy_b". The content
    /// loader fills segmentDeserializers, one per segment name, in the same order.
    /// </summary>
    public class SegmentedLevelProperties
    {
        public const string PREFIX = "!!!SEG:";
        public const char SEPARATOR = '|';

        public readonly string levelName;
        public readonly ObjectiveType objectiveType;
        public readonly PowerUpType powerUpType;
        public readonly string[] segmentNames;

        public LevelConfigByteDeserializer[] segmentDeserializers = new LevelConfigByteDeserializer[0];

        public SegmentedLevelProperties(string levelName)
        {
            this.levelName = levelName;
            objectiveType = ObjectiveTypeHelper.GetObjectiveTypeByLevelName(levelName);

            var fields = levelName.Substring(PREFIX.Length).Split(SEPARATOR);
            powerUpType = PowerUpType.None;
            PowerUpType parsedPowerUpType;
            if (fields.Length > 1 && Enum.TryParse(fields[1], out parsedPowerUpType))
            {
                powerUpType = parsedPowerUpType;
            }

            var segmentCount = Math.Max(fields.Length - 2, 0);
            segmentNames = new string[segmentCount];
            Array.Copy(fields, 2, segmentNames, 0, segmentCount);
        }
    }
}
