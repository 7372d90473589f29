/*
 * Names the directions a power-up can spawn toward and converts each one to an angle.
 */
namespace fenlevio.gameplay
{
	public enum PowerUpSpawningDirection
	{
		None = 0,
		TopLeft,
		TopRight,
    }

    public static class PowerUpSpawningDirectionExtensions
    {
        /// <summary>
        /// TopLeft maps to 60 and TopRight to 120; None and any other value fall through to 0.
        /// </summary>
        public static float ToAngle(this PowerUpSpawningDirection direction)
        {
            if (direction == PowerUpSpawningDirection.TopLeft)
            {
                return 60f;
            }
            if (direction == PowerUpSpawningDirection.TopRight)
            {
                return 120f;
            }
            else
            {
                return 0f;
            }
        }
    }
}
