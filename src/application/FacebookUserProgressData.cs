/*
 * Pairs a Facebook user with that user's game progress; both stay null when the parameterless
 * constructor is used.
 */
namespace fenlevio.application
{
    public class FacebookUserProgressData
    {
        public FacebookUserProgressData()
        {
        }

        public FacebookUserProgressData(FacebookUserData userData, UserProgress progress)
        {
            FacebookUserData = userData;
            Progress = progress;
        }

        public FacebookUserData FacebookUserData { get; private set; }
        public UserProgress Progress { get; private set; }
    }
}
