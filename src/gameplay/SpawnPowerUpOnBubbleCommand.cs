/*
 * Starts a power-up's spawn from the companion's launch position, and can play the companion's
 * spawn animation. It then records the power-up on the bubble and in the level's power-up list.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class SpawnPowerUpOnBubbleCommand : BaseNoAllocCommand
	{
		[Inject]
		protected LevelModel _levelModel;

		[Inject]
		protected IPowerUpsEngine _powerUpsEngine;

		[Inject]
		protected ICompanionEngine _companionEngine;

		[Inject]
		protected FeatureFlags _featureFlags;

		public void Execute(PowerUpData powerUp, BubbleData bubble, bool withCharacterAnimation, PowerUpSpawningDirection direction)
		{
			// With the animation the power-up uses the Position origin; without it, the Foreground
			// origin.
			var powerUpData = new PowerUpSpawningLocationVO
			{
				bubble = bubble,
				direction = direction,
				launchPosition = _companionEngine.GetPowerUpLaunchPosition(),
				origin = withCharacterAnimation ? PowerUpSpawningOrigin.Position : PowerUpSpawningOrigin.Foreground
			};

			if(withCharacterAnimation)
			{
				_companionEngine.PlayCharacterAnimation(CompanionCharacterAnimation.Spawn);
			}

			_powerUpsEngine.SpawnPowerUp(powerUp, powerUpData);

			// Once the bubble's powerUp is set, SpawnPowerUpCommand's candidate search no longer
			// offers this bubble.
			bubble.powerUp = powerUp;
			_levelModel.powerUpDataList.Add(powerUp);
		}
	}
}
