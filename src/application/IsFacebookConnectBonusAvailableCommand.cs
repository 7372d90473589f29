/*
 * Decides whether the Facebook connection bonus is available. It builds a conditions calculator
 * from the general config, the local history, the user's current progress, the Facebook service
 * and the date-time service, and then runs one of two condition checks.
 */
namespace fenlevio.application
{
    public class IsFacebookConnectBonusAvailableCommand: foundation.BaseCommand
    {
        #region Dependencies
        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected IFacebookService _facebookService;

        [Inject]
        protected FeatureFlags _featureFlags;

        [Inject]
        protected IDateTimeService _dateTimeService;

        #endregion
        
        /// <summary>
        /// isCityStartup true runs CheckAllConditions, false runs CheckConditionsForUI; either way
        /// the result is the calculator's AreConditionsSatisfied.
        /// </summary>
        public bool Execute(bool isCityStartup = false)
        {
            FacebookConnectionBonusConfig config = _configService.GetConfig<GeneralConfig>().facebookConnectionBonusConfig;
            LocalHistorySerialized history = LocalHistory.Instance;
            // A new calculator is created on every call, so no result carries over between
            // executions.
            FacebookConnectionBonusConditionsCalculator conditionsCalulator = new FacebookConnectionBonusConditionsCalculator(config, history, _userDataModel.GetProgress(), _facebookService, _dateTimeService);

            // IMPORTANT : If need editing the conditions , verify method CheckConditionsForUI()
            if(isCityStartup)
            {
                conditionsCalulator.CheckAllConditions();
            }
            else
            {
                conditionsCalulator.CheckConditionsForUI();
            }
            return conditionsCalulator.AreConditionsSatisfied;
        }       
    }
}
