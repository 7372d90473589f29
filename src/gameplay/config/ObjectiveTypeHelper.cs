/*
 * Maps in both directions between objective types and the one-letter prefixes of level names. On
 * unknown input, both methods log an error and fall back to GoldenHinges or its prefix H.
 */
using System;

namespace fenlevio.gameplay.config
{
    public static class ObjectiveTypeHelper
    {
        public static ObjectiveType GetObjectiveTypeByLevelName (string levelName)
        {
            // A name starting with the segment marker is cut down to the one character after it,
            // so "!!!SEG:B12" becomes "B" and maps to Balloon. Other names are matched as given,
            // so "F3" gives Fire.
            string prefix = levelName;
            if (prefix.StartsWith ("!!!SEG:")) {
	            prefix = prefix.Substring ("!!!SEG:".Length, 1);
            }
            if (prefix.StartsWith (GetObjectivePrefixId (ObjectiveType.PigeonHouse), StringComparison.Ordinal)) {
                return ObjectiveType.PigeonHouse;
            } else if (prefix.StartsWith (GetObjectivePrefixId (ObjectiveType.Balloon), StringComparison.Ordinal)) {
                return ObjectiveType.Balloon;
            } else if (prefix.StartsWith (GetObjectivePrefixId (ObjectiveType.GoldenHinges), StringComparison.Ordinal)) {
                return ObjectiveType.GoldenHinges;
            } else if (prefix.StartsWith (GetObjectivePrefixId (ObjectiveType.Fire), StringComparison.Ordinal)) {
                return ObjectiveType.Fire;
            } else if (prefix.StartsWith (GetObjectivePrefixId (ObjectiveType.Collectibles), StringComparison.Ordinal)) {
                return ObjectiveType.Collectibles;
            } else {
                SBDebug.LogError ("Unsupported prefix of levelName", levelName);
                return ObjectiveType.GoldenHinges;
            }
        }

        public static string GetObjectivePrefixId(ObjectiveType objectiveType)
        {
            if (objectiveType == ObjectiveType.PigeonHouse)
            {
                return "P";
            }
            else if (objectiveType == ObjectiveType.Balloon)
            {
                return "B";
            }
            else if (objectiveType == ObjectiveType.GoldenHinges)
            {
                return "H";
            }
            else if (objectiveType == ObjectiveType.Fire)
            {
                return "F";
            }
            else if (objectiveType == ObjectiveType.Collectibles)
            {
                // Collectibles use D rather than a letter of their own name. Changing any letter
                // here also changes which level names map to that type.
                return "D";
            }

            SBDebug.LogError ("Unsupported objective type", objectiveType.ToString());
            return "H";
        }
    }
}
