/*
 * Behaviour data for a colour-splash spawner, carrying the colour it paints.
 */
using fenlevio.foundation;
namespace fenlevio.gameplay {
    public class ColorSplashSpawnerData : BehaviourData<ColorSplashSpawnerBehaviour> {
        public BubbleColor color;
    }
}
