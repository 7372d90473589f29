/*
 * Shared companion gauge state: charge builds in collected toward neededForSpawn, and each full
 * gauge becomes one queued power-up.
 */
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class CompanionModel : IInjectable
	{
		public bool isEnabled;

		public PowerUpType powerUpType;

		public float fillUpSpeed;

		public float collected;

		public float neededForSpawn;

		public int unspawnedPowerUpsCount;

		public bool isChargeUpDisabledByFireworks;
	}
}
