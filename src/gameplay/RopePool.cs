/*
 * Pool of rope behaviours that RopesEngine exposes through its pool property.
 */
namespace fenlevio.gameplay {
    using foundation;

    public class RopePool : BehaviourPool<RopeBehaviour> { }
}
