/*
 * Names each power-up kind, with None for no power-up.
 */
namespace fenlevio.gameplay.config
{
	public enum PowerUpType {
		None,
		Firecracker,
		Bomb,
		JumpingBomb,
		FireBomb,
		SuppressSpawn,
		ColorSplash,
		Arrow
	}
}
