/*
 * Gives the recommended-level flow a competition pick: one of the recommended levels, and a start
 * dialog that highlights the competition resource multiplier.
 */
using UnityEngine;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class OpenRecommendedLevelForCompetitionCommand : BaseOpenRecommendedLevelCommand
    {
        public OpenRecommendedLevelForCompetitionCommand()
        {
        }

        protected override NodePath GetNodePath()
        {
            var recommendedLevels = _commandFactory.Get<FindRecommendedLevelsForCompetitionCommand>().Execute();
            // With no recommended level, a new empty NodePath is returned; otherwise the path of
            // the entry from Any() is used.
            return recommendedLevels.Count > 0 ? recommendedLevels.Any().path : new NodePath();
        }

        protected override StartLevelDialogHighlightData GetDialogHighlights()
        {
            return new StartLevelDialogHighlightData
            {
                competitionResourceMultiplier = true
            };
        }
    }
}
