/*
 * Spawns a power-up by mapping its type to the matching spawn command from the factory and
 * returning that command's result; the character animation flag is passed through unchanged.
 */
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class SpawnPowerUpOfTypeCommand : BaseNoAllocCommand
	{
		[Inject] protected CommandFactory _commandFactory;

		public bool Execute(PowerUpType powerUpType, bool withCharacterAnimation = true)
		{
			SpawnPowerUpCommand spawnPowerUpCommand = CreateCommandForType(powerUpType);
			return spawnPowerUpCommand.Execute(withCharacterAnimation);
		}

		private SpawnPowerUpCommand CreateCommandForType(PowerUpType powerUpType)
		{
			SpawnPowerUpCommand spawner;
			switch (powerUpType)
			{
				case PowerUpType.Firecracker:
					spawner = _commandFactory.Get<SpawnFirecrackerCommand>();
					break;

				case PowerUpType.Bomb:
					spawner = _commandFactory.Get<SpawnBombCommand>();
					break;

				case PowerUpType.JumpingBomb:
					spawner = _commandFactory.Get<SpawnJumpingBombCommand>();
					break;

				case PowerUpType.FireBomb:
					spawner = _commandFactory.Get<SpawnFireBombCommand>();
					break;

				case PowerUpType.ColorSplash:
					spawner = _commandFactory.Get<SpawnColorSplashCommand>();
					break;

				case PowerUpType.Arrow:
					spawner = _commandFactory.Get<SpawnArrowCommand>();
					break;

				// SuppressSpawn is not expected here; it logs an error and falls back to a bomb
				// spawner so a command is still returned.
				case PowerUpType.SuppressSpawn:
					SBDebug.LogError("Null PowerUpType should never spawn.", null);
					spawner = _commandFactory.Get<SpawnBombCommand>();
					break;

				// Unmapped types log their name and fall back to a firecracker, so every type
				// yields a spawner.
				default:
					spawner = _commandFactory.Get<SpawnFirecrackerCommand>();
					SBDebug.LogError("No spawning rule found (using firecracker) for powerUp", powerUpType.ToString());
					break;
			}

			return spawner;
		}
	}
}
