/*
 * Serializable record of a level's best result, the highest tier beaten and the high score,
 * readable through ILevelProgressReadonly.
 */
using System;

namespace fenlevio.application
{
    [Serializable]
    public class LevelProgress : ILevelProgressReadonly
    {
        public int highestBeatenTier;
        public int highscore;

        public LevelProgress()
        {
        }

        public LevelProgress(int highestBeatenTier, int highscore)
        {
            this.highestBeatenTier = highestBeatenTier;
            this.highscore = highscore;
        }

        public override string ToString()
        {
            return $"[LevelProgress] highestBeatenTier={highestBeatenTier}, highscore={highscore}";
        }

        public int GetHighestBeatenTier()
        {
            return highestBeatenTier;
        }

        public int GetHighscore()
        {
            return highscore;
        }

        /// <summary>
        /// Takes the larger of each field separately, so the result can mix both inputs: (tier 2,
        /// score 500) and (tier 3, score 400) merge to (3, 500). Always returns a new object.
        /// </summary>
        public static LevelProgress Merge(ILevelProgressReadonly progress1, ILevelProgressReadonly progress2)
        {
            int highestBeatenTier = Math.Max(progress1.GetHighestBeatenTier(), progress2.GetHighestBeatenTier());
            int highscore = Math.Max(progress1.GetHighscore(), progress2.GetHighscore());

            return new LevelProgress(highestBeatenTier, highscore);
        }
    }
}
