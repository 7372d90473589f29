/*
 * Picks a remaining daily-challenge node, provided the challenge is active at local time, and
 * opens it with the daily-challenge highlight.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class OpenRecommendedLevelForDailyChallengeCommand : BaseOpenRecommendedLevelCommand
    {
        protected override NodePath GetNodePath()
        {
            var dailyChallengeInventory = _userDataModel.GetInventory().GetDailyChallengeInventory();
            if (!dailyChallengeInventory.IsActive(_dateTimeService.Now(DateTimeType.Local)))
            {
                // An inactive challenge or an empty remaining list yields a default NodePath. The
                // base flow checks it with IsValid and stops with a warning.
                return new NodePath();
            }

            return dailyChallengeInventory.GetRemainingNodes().Count > 0
                ? dailyChallengeInventory.GetRemainingNodes().Any()
                : new NodePath();
        }

        protected override StartLevelDialogHighlightData GetDialogHighlights()
        {
            return new StartLevelDialogHighlightData
            {
                dailyChallenge = true
            };
        }
    }
}
