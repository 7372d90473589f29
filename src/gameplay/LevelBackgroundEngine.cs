/*
 * Moves a bound background camera vertically with the gameplay camera, scaled by a parallax
 * coefficient; nothing moves until BindCamera is called.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class LevelBackgroundEngine : BaseEngine, ILevelBackgroundEngine
	{
		public Camera gameplayCamera;
		
		public void BindCamera(Camera sceneCamera, float parallaxCoefficient)
        {
            _backgroundCamera = sceneCamera;
            _parallaxCoefficient = parallaxCoefficient;
        }
        
		private void LateUpdate()
        {
            if (_backgroundCamera)
			{
				float cameraY = gameplayCamera.transform.position.y;

				var localPosition = _backgroundCamera.transform.localPosition;
				// For example, a gameplay camera at y 10 with coefficient 0.5 puts the background
				// camera at local y 5.
				localPosition.y = cameraY * _parallaxCoefficient;
				_backgroundCamera.transform.localPosition = localPosition;
			}
        }

		private Camera _backgroundCamera;
		private float _parallaxCoefficient;
	}
}
