/*
 * Per-cannon state shared by behaviour and controller: load type, bubble color, and whether it has
 * fired.
 */
using fenlevio.gameplay.config;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class MiniCannonData : BehaviourData<MiniCannonBehaviour>
    {
        public BubbleColor color;
        public MiniCannonConfig.BubbleLoadType type;
        public bool hasBeenShot;
    }
}
