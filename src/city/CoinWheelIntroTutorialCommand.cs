/*
 * Opens the coin wheel dialog as an on-demand tutorial and declares the coin wheel as the feature
 * it unlocks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
    public class CoinWheelIntroTutorialCommand : BaseOnDemandTutorialCommand<CityStartupOnDemandTutorialData> {
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected UserDataModel _userDataModel;

        public override List<string> FeatureUnlocks {
            get { return new List<string> {UnlockableFeatures.COIN_WHEEL}; }
        }

        /// <summary>
        /// Returns true only when the coinWheel feature flag is on and AdWheelQueries.IsUnlocked
        /// reports true for the user data. The data argument is not read.
        /// </summary>
        public override bool EvaluateTriggerConditionsAndPreconfigure(CityStartupOnDemandTutorialData data) {
            return _featureFlags.coinWheel && AdWheelQueries.IsUnlocked(_userDataModel);
        }

        protected override IEnumerator Run() {
            yield return _commandFactory.Get<OpenWheelDialogRootCommand>().ExecuteAsync(WheelDialogRoot.WheelType.CoinWheel);
        }
    }
}
