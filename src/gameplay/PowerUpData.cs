/*
 * Shared data for one power-up, wrapping the type-specific data object that created it. The
 * constructor stores that object in each typed property whose class it matches and leaves the
 * other properties null. It also sets the state to OnBubble and the expiration timer to 6. The
 * creating object sets type afterwards.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class PowerUpData : BehaviourData<PowerUpBehaviour>
	{
		private const float DEFAULT_EXPIRATION_TIME = 6;

		public config.PowerUpType	type;
		public PowerUpState			state;
		public float				expirationTimer;
		
		public BombPowerUpData			BombPowerUpData			{ get; private set; }
		public FirecrackerPowerUpData	FirecrackerPowerUpData	{ get; private set; }
		public JumpingBombPowerUpData	JumpingBombPowerUpData	{ get; private set; }
		public FireBombPowerUpData		FireBombPowerUpData		{ get; private set; }
		public ColorSplashPowerUpData	ColorSplashPowerUpData	{ get; private set; }
		public ArrowPowerUpData			ArrowPowerUpData		{ get; private set; }
		
		public PowerUpData(IPowerUpData powerUpData)
		{
			BombPowerUpData			= powerUpData as BombPowerUpData;
			FirecrackerPowerUpData	= powerUpData as FirecrackerPowerUpData;
			JumpingBombPowerUpData	= powerUpData as JumpingBombPowerUpData;
			FireBombPowerUpData		= powerUpData as FireBombPowerUpData;
			ColorSplashPowerUpData	= powerUpData as ColorSplashPowerUpData;
            ArrowPowerUpData		= powerUpData as ArrowPowerUpData;

			state			= PowerUpState.OnBubble;
			expirationTimer	= DEFAULT_EXPIRATION_TIME;
		}
    }
}
