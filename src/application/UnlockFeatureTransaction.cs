/*
 * Unlocks a named feature by passing the name to UserProgress.UnlockFeature.
 */
namespace fenlevio.application
{
    public class UnlockFeatureTransaction: BaseProgressTransaction
    {
        private readonly string _feature;

        public UnlockFeatureTransaction(string feature)
        {
            _feature = feature;
        }

        public override void Execute(UserProgress progress)
        {
            progress.UnlockFeature(_feature);
        }
    }
}
