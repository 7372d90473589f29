/*
 * Background scene root that moves 100 units right on awake so it does not overlap gameplay, and
 * that exposes its camera and parallax factor.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class BackgroundSceneRoot : SceneRoot
	{
		public Camera sceneCamera;

        public float parallaxCoefficient = 1.0f;

        private const float OFFSET_TO_NOT_OVERLAP_GAMEPLAY = 100f;

        protected override void HandleAwake()
		{
			transform.position = Vector3.right * OFFSET_TO_NOT_OVERLAP_GAMEPLAY;
		}
    }
}
