/*
 * Reports a cannon input's result type with an angle and distance; the type-only constructor
 * zeroes both.
 */
namespace fenlevio.gameplay
{
    public struct CannonInputResult
    {
        public CannonInputResultType type;
        public float angle;
        public float distance;
        
        public CannonInputResult(CannonInputResultType type)
        {
            this.type = type;
            this.angle = 0;
            this.distance = 0;
        }
    }
}
