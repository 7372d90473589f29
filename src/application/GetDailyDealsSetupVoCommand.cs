/*
 * Builds the daily deal view object. It returns early with shouldShowDailyDeal false when no deal
 * is available or the chosen id has no config. Otherwise it fills a DailyDealPurchase from the
 * deal, its coin product and bonus value, and adds the store product and the time left until the
 * next day.
 */
using UnityEngine.Purchasing;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class GetDailyDealsSetupVoCommand : BaseCommand
	{
		[Inject]
		protected ConfigService _configService;

		[Inject]
		protected IDateTimeService _dateTimeService;

		[Inject]
		protected IPaymentService _paymentService;

		[Inject]
		protected DailyDealQueries _dailyDealQueries;

		public virtual DailyDealSetupVo Execute()
		{
			var dailyDealSetupVo = new DailyDealSetupVo();

			var config = _configService.GetConfig<DailyDealsConfig>();
			var hasDailyDeal = _dailyDealQueries.HasDailyDeal();
			dailyDealSetupVo.shouldShowDailyDeal = hasDailyDeal;
			if (!hasDailyDeal)
			{
				return dailyDealSetupVo;
			}

			var now = _dateTimeService.Now(DateTimeType.Server);
			var daysSinceEpoch = (now - new System.DateTime(1970, 1, 1)).TotalDays;
			var order = config.order;
			// The deal rotates once per whole day since the Unix epoch on the server clock; for
			// example, 19000.75 days with 7 ids gives 2.75, cast to index 2.
			var indexOfDeal = (int)(daysSinceEpoch % order.Count);

			string dealId = order[indexOfDeal];
			var dailyDeal = config.GetDailyDeal(dealId);
			if (dailyDeal == null)
			{
				dailyDealSetupVo.shouldShowDailyDeal = false;
				return dailyDealSetupVo;
			}

			var calculateAvailableRewardItemCommand = _commandFactory.Get<CalculateAvailableRewardItemCommand>();
			var rewards = calculateAvailableRewardItemCommand.Execute(dailyDeal.rewards);

			var coinProduct = config.GetCoinProduct(dailyDeal.GetCoinProductType());
			float bonusValue = config.GetBonusValue(dailyDeal.GetBonusValueType());

			var dailyDealPurchase = new DailyDealPurchase()
			{
				dealId = dealId,
				rewards = rewards,
				coinProductType = dailyDeal.coinProductType,
				coinProductAmount = coinProduct.amount,
				productId = coinProduct.productId,
				usDollarPrice = coinProduct.usDollarPrice,
				bonusValueType = dailyDeal.bonusValueType,
				bonusValue = bonusValue,
				purchaseTime = now,
			};

			dailyDealSetupVo.dailyDealPurchase = dailyDealPurchase;

			Product product = _paymentService.GetProducts().WithID(coinProduct.productId);
			dailyDealSetupVo.product = product;

			// Start of the next day: 19000.75 days gives day 19001, so timeLeft is a quarter day,
			// 6 hours.
			System.DateTime nextDay = new System.DateTime(1970, 1, 1).Date.AddDays((int)daysSinceEpoch + 1);
			dailyDealSetupVo.timeLeft = nextDay - now;

			return dailyDealSetupVo;
		}
	}
}
