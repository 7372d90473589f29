/*
 * Starts an item's falling countdown, which TimeoutableController decrements each update until it
 * reaches zero.
 */
namespace fenlevio.gameplay
{
    public static class TimeoutableHelper
    {
        /// <summary>
        /// Starting countdown value, measured in the same units as the controller's update delta.
        /// </summary>
        const float INITIAL_FALLING_TIME_LEFT = 5.5f;

        public static void MarkAsFalling(ITimeoutable timeoutable)
        {
            timeoutable.FallingTimeLeft = INITIAL_FALLING_TIME_LEFT;
            timeoutable.IsFalling = true;
        }
    }
}
