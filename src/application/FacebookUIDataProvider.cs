/*
 * Bundles the Facebook service, Facebook model, user data and score data that the state panels
 * read after Configure.
 */
namespace fenlevio.application
{
    public class FacebookUIDataProvider
    {
        public IFacebookService facebookService;
        public FacebookModel facebookModel;
        public UserDataModel userDataModel;
        /// <summary>
        /// FacebookUIScoreData is a struct, so this field holds its own copy of the score data.
        /// </summary>
        public city.FacebookUIScoreData scoreData;
        
        public FacebookUIDataProvider (IFacebookService facebookService, FacebookModel facebookModel, UserDataModel userDataModel, city.FacebookUIScoreData scoreData)
        {
            this.facebookService = facebookService;
            this.facebookModel = facebookModel;
            this.userDataModel = userDataModel;
            this.scoreData = scoreData;
        }
    }
}
