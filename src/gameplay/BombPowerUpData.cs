/*
 * Bomb power-up data that creates its own PowerUpData of type Bomb and flags whether it is part of
 * a bomb rush.
 */
namespace fenlevio.gameplay
{
	public class BombPowerUpData : IPowerUpData
	{
		public bool		isPartOfBombRush;
		public PowerUpData PowerUpData { get; private set; }
		public BombPowerUpData(bool isPartOfBombRush = false)
		{
			PowerUpData = new PowerUpData(this);
			PowerUpData.type		= config.PowerUpType.Bomb;
			this.isPartOfBombRush	= isPartOfBombRush;
		}
	}
}
