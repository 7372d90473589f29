/*
 * Opens the ad wheel modal dialog and gives it a list of predetermined spin indexes taken from the
 * ad wheel config. The list depends on the player's tutorial progress and a feature flag. The
 * dialog root receives the list in its configure callback.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class OpenAdWheelDialogRootCommand : AsyncCommand
    {
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ConfigService _configService;

        protected override System.Collections.IEnumerator Run()
        {
            var predeterminedSpinIndexes = new List<int>();

            var adwheelConfig = _configService.GetConfig<AdWheelConfig>();

            // The first tutorial spin is added before the second, so when both are pending the
            // list holds firstSpinIndex and then secondSpinIndex.
            if (!_userDataModel.GetProgress().IsTutorialCompleted(Tutorials.AD_WHEEL_SPIN_1))
            {
                predeterminedSpinIndexes.Add(adwheelConfig.firstSpinIndex);
            }

            // The second spin is added only while the free-spin tutorial flag is on.
            if (!_userDataModel.GetProgress().IsTutorialCompleted(Tutorials.AD_WHEEL_SPIN_2) &&
                _featureFlags.adWheelFreeSpinTutorial)
            {
                predeterminedSpinIndexes.Add(adwheelConfig.secondSpinIndex);
            }

            yield return _commandFactory.Get<ShowModalDialogCommand<AdWheelDialogRoot>>().ExecuteAsync(
                (root) =>
            {
                // When both tutorials are done, the dialog receives an empty list.
                root.Configure(predeterminedSpinIndexes);
            }, null);
        }
    }
}
