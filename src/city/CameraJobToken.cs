/*
 * Holds one camera; HandBackJob moves that camera to the given position and reactivates its game
 * object.
 */
using UnityEngine;

namespace fenlevio.city
{
    public class CameraJobToken
    {
        private readonly Camera _jobCamera;

        public CameraJobToken(Camera jobCamera)
        {
            _jobCamera = jobCamera;
        }

        public void HandBackJob(Vector3 position)
        {
            _jobCamera.transform.position = position;
            _jobCamera.gameObject.SetActive(true);
        }
    }
}
