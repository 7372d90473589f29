using fenlevio.foundation;

namespace fenlevio.application
{
    /// <summary>
    /// Save the max level unlocked to SessionHistory.
    /// 
    /// This is needed in case an app restart is triggered.
    /// UserDataModel.GetProgress would only return the progress of the processed session.
    /// Therefore this command helps to store the relevant bits that are needed after the restart in the SessionHistory.
    /// </summary>
    public class StashMaxLevelUnlockedCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;
        
        public void Execute()
        {
            IUserProgressReadonly userProgress = _userDataModel.GetProgress();
            fenlevio.city.TierPath maxTierPath = userProgress.GetMaxTierPath();
            
            // An invalid tier path leaves the stored value as it was.
            if (maxTierPath.IsValid())
            {
                SessionHistory.Instance.maxLevelOnSessionStart = maxTierPath.ToFormattedId().ToString();
            }
        }
    }
}
