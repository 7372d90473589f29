/*
 * Turns a screen-space input position into a cannon aim angle in degrees. Each call maps the point
 * into the cannon's local space and passes x and y through two separate filter instances whose
 * state carries over between calls. It then limits the result to plus or minus 75 degrees, and
 * ResetInputFilters clears that carried-over state.
 */
namespace fenlevio.gameplay
{
    using UnityEngine;

    public class CannonAngleCalculator 
    {
        Transform _cannonTransform;
        Camera _gameCamera;
        HighCutFilter _xFilter;
        HighCutFilter _yFilter;

        const int INPUT_FILTER_DELAY = 6;
        const float CANNON_MAX_ANGLE = 75f;

        public CannonAngleCalculator(Transform cannonTransform, Camera gameCamera)
        {
            _cannonTransform = cannonTransform;
            _gameCamera = gameCamera;
            _xFilter = new HighCutFilter(INPUT_FILTER_DELAY);
            _yFilter = new HighCutFilter(INPUT_FILTER_DELAY);
        }
        
	    public float Angle(Vector2 inputPosition, out bool clamped, out float distance)
	    {
            Vector3 worldPosition = _gameCamera.ScreenToWorldPoint(inputPosition);
            Vector3 localPosition = _cannonTransform.InverseTransformPoint(worldPosition);

            localPosition.x = _xFilter.Filter(localPosition.x);
            localPosition.y = _yFilter.Filter(localPosition.y);
            localPosition.z = 0f;

            // Subtracting 90 makes straight up in local space 0 degrees, with right negative and
            // left positive, so local (1,1) gives 45-90 = -45. A point down and to the left, such
            // as (-1,-1), gives -135-90 = -225, which the first branch sends to +75.
            float angle = -90f + Mathf.Rad2Deg * Mathf.Atan2(localPosition.y, localPosition.x);
            // Distance is measured on the filtered point in the cannon's x-y plane, since z was
            // zeroed.
            distance = localPosition.magnitude;
            clamped = false;

            if (angle < -180)
            {
                angle = CANNON_MAX_ANGLE;
                clamped = true;
            }
            else if (angle > CANNON_MAX_ANGLE)
            {
                angle = CANNON_MAX_ANGLE;
                clamped = true;
            }
            else if (angle < -CANNON_MAX_ANGLE)
            {
                angle = -CANNON_MAX_ANGLE;
                clamped = true;
            }

            return angle;
	    }

        public void ResetInputFilters()
        {
            _xFilter.Reset();
            _yFilter.Reset();
        }
    }
}
