using fenlevio.foundation;

namespace fenlevio.gameplay
{
    /// <summary>
    /// Class to hold information about a Bouncer.
    /// </summary>
    public class ReactiveBouncerData : BehaviourData<ReactiveBouncerBehaviour>
    {
        /// <summary>
        /// Defaults to Small when a bouncer's data does not set a size.
        /// </summary>
        public Size size = Size.Small;

        public enum Size
        {
            Small,
            Medium,
            Large
        }
    }
}
