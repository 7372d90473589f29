/*
 * Adds a flat, speed-scaled charge to the companion gauge unless the companion is disabled or
 * fireworks block charging, then sends the gauge fraction to the UI.
 */
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class AddFlatChargeRateCommand : BaseCommand
	{
		[Inject] protected CompanionModel _companionModel;
		[Inject] protected ConfigService _configService;
		[Inject] protected GameplayUISignals _gameplayUISignals;

		public void Execute()
		{
			if (!_companionModel.isEnabled ||
				_companionModel.isChargeUpDisabledByFireworks) return;

			CompanionsConfig companionConfig = _configService.GetConfig<CompanionsConfig>();

			_companionModel.collected += companionConfig.flatChargeRate * _companionModel.fillUpSpeed;
			// A loop rather than a single check, so one large charge can queue several power-ups:
			// collected 2.3 with needed 1 queues two and leaves 0.3.
			while (_companionModel.collected >= _companionModel.neededForSpawn)
			{
				_companionModel.collected -= _companionModel.neededForSpawn;
				_companionModel.unspawnedPowerUpsCount++;
			}

			_gameplayUISignals.toUI.setCompanionGaugeProgress.Dispatch(_companionModel.collected / _companionModel.neededForSpawn);
		}
	}
}
