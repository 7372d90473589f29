using Alsanor.Signals;
using fenlevio.gameplay.config;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// None is the default value of the type, meaning no direction is set.
	/// </summary>
	public enum PowerUpSpawningDirection {
		None,
		TopLeft,
		TopRight
	}

	/// <summary>
	/// Where a spawned power-up starts from. None is the default value of the type.
	/// </summary>
	public enum PowerUpSpawningOrigin {
		None,
		Position,
		Foreground
	}

	/// <summary>
	/// A power-up is either still attached to a bubble or already active.
	/// </summary>
	public enum PowerUpState {
		OnBubble,
		Active
	}

	public interface IPowerUpData {
		PowerUpData PowerUpData { get; }
	}

	/// <summary>
	/// Engine for power-ups. Each type that has its own behaviour gets its own sub-engine.
	/// </summary>
	public interface IPowerUpsEngine : IBaseEngine
	{
		void SpawnPowerUp (PowerUpData powerUp, PowerUpSpawningLocationVO bubble);
		/// <summary>
		/// Detaching moves a power-up from the OnBubble state towards Active.
		/// </summary>
		void DetachPowerUpFromBubble (PowerUpData powerUpData);
		UnityEngine.Vector2 GetPowerUpPosition (PowerUpData powerUpData);
		void RemovePowerUp (PowerUpData powerUp);
		/// <summary>
		/// Returns a coroutine, so a caller can wait for the spawn explosion to finish.
		/// </summary>
		UnityEngine.Coroutine StartPowerUpSpawnExplosion (UnityEngine.Vector2 position);

		/// <summary>
		/// SuppressSpawn has no sub-engine here, unlike the other active types.
		/// </summary>
		IBombPowerUpSubEngine BombSubEngine { get; }
		IFirecrackerPowerUpSubEngine FirecrackerSubEngine { get; }
		IJumpingBombPowerUpSubEngine JumpingBombSubEngine { get; }
		IFireBombPowerUpSubEngine FireBombSubEngine { get; }
		IColorSplashPowerUpSubEngine ColorSplashSubEngine { get; }
		IArrowPowerUpSubEngine ArrowSubEngine { get; }

		Signal<LiftingBalloonData> PowerUpEnteredLiftingBalloonSignal { get; }
		Signal<BubbleData> PowerUpSpawnedOnBubble { get; }
	}
}
