/*
 * Static checks of whether a HingeType is the Helicopter or the Sliding value, each a plain
 * equality test.
 */
namespace fenlevio.gameplay.config
{
  public static class HingeTypeHelper
  {
    public static bool IsHingeTypeHelicopter(HingeType hingeType)
    {
      return hingeType == HingeType.Helicopter;
    }

    public static bool IsHingeTypeSliding(HingeType hingeType)
    {
      return hingeType == HingeType.Sliding;
    }
  }
}
