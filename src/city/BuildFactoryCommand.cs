/*
 * Builds a factory for one resource type at a city node as a tracked city transaction, optionally
 * charging coins first. Configure sets the fields that ExecuteTransactionAsync reads, so it must
 * be called before the command runs. For tracking, the transaction is named build_factory and
 * carries the number of builders the node needs.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {

    public class BuildFactoryCommand : BaseCityTransactionAsyncCommand {

        [Inject]
        protected ConfigService _configService;
        [Inject]
        protected IDateTimeService _dateTimeService;

        private Resource.Type _resourceType;
        private bool _chargeCoins;
        private HardCurrencyFlowTrackingData _hardCurrencyFlowTrackingData;

        public BuildFactoryCommand() {
        }

        public void Configure(Resource.Type resourceType, bool shouldChargeCoins = false, HardCurrencyFlowTrackingData hardCurrencyFlowTrackingData = null) {
            _hardCurrencyFlowTrackingData = hardCurrencyFlowTrackingData;
            _resourceType = resourceType;
            _chargeCoins = shouldChargeCoins;
        }

        protected override IEnumerator ExecuteTransactionAsync(NodePath nodePath) {
            if (_chargeCoins) {
                // The price is read from upgrade tier 0 for the configured resource type, and the
                // choose-product funnel step is tracked before any coins are spent.
                FactoryUpgradeTier tier = _configService.GetConfig<BalancingGeneralConfig>().GetFactoryUpgradeTier(0, _resourceType);
                _commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.ChooseProduct);

                SpendCoinsAndUpdateBarCommand spendCoinsCommand = _commandFactory.Get<SpendCoinsAndUpdateBarCommand>();
                yield return spendCoinsCommand.ExecuteAsync(tier.priceCoins, _hardCurrencyFlowTrackingData);

                // The factory transaction is applied only after a successful spend, and any coins
                // bought during the spend are added to coinsBought. A failed spend marks the
                // command unsuccessful and ends without building.
                if (spendCoinsCommand.WasSuccessful) {
                    _userDataModel.ModifyProgress(new BuildFactoryTransaction(_dateTimeService, nodePath, _configService.GetConfig<BalancingGeneralConfig>(), _resourceType));
                    coinsBought += spendCoinsCommand.CoinsBought;
                } else {
                    WasSuccessful = false;
                    yield break;
                }
            } else {
                // Without charging, the factory is built directly, with no payment and no funnel
                // tracking.
                _userDataModel.ModifyProgress(new BuildFactoryTransaction(_dateTimeService, nodePath, _configService.GetConfig<BalancingGeneralConfig>(), _resourceType));
            }
        }

        protected override string GetTransactionNameForTracking() {
            return "build_factory";
        }

        /// <summary>
        /// Records how many builders the node needs under bldr_req before the transaction is
        /// applied.
        /// </summary>
        protected override void AddTrackingParametersBeforeTransaction(NodePath nodePath) {
            int buildersNeeded = _cityModel.GetAmountOfBuildersNeededForBuilding(nodePath);
            _trackingData["bldr_req"] = buildersNeeded;
        }
    }
}
