/*
 * Mission badge count: the number of recommended missions that ReadyMissionsHelper reports as
 * ready, checked one by one in list order. An empty list gives 0, and each ready mission adds
 * exactly one.
 */
using JetBrains.Annotations;
using fenlevio.application;

namespace fenlevio.city
{
    [UsedImplicitly]
    public class MissionNotificationCountProvider : BaseNotificationCountProvider
    {
        [Inject]
        protected MissionsModel _missionsModel;

        protected override int UpdateNotificationCount()
        {
            int notificationCount = 0;
            
            for (int i = 0; i < _missionsModel.recommendedMissions.Count; i++)
            {
                var mission = _missionsModel.recommendedMissions[i];
                if (ReadyMissionsHelper.IsReady(mission))
                {
                    notificationCount++;
                }
            }

            return notificationCount;
        }
    }
}
