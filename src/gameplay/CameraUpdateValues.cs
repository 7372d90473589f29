/*
 * Values carried by IGameplayCameraEngine's update signal: screen bottom and top Y plus the camera
 * aspect.
 */
namespace fenlevio.gameplay
{
    public struct CameraUpdateValues
    {
        public float screenBottomY;
        public float screenTopY;
        public float aspect;
    }
}
