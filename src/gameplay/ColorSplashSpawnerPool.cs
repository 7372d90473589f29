/*
 * Declares a BehaviourPool of ColorSplashSpawnerBehaviour with no members of its own.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
public class ColorSplashSpawnerPool : BehaviourPool<ColorSplashSpawnerBehaviour> { }
}
