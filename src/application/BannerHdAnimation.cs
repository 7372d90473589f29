/*
 * Plays a vertex-animation material so that each enable starts a pass at a scaled speed and then
 * switches to the configured start frame. Awake reads the material's _TimeScale once and takes one
 * animation pass as 1 / _TimeScale seconds. OnEnable restarts the clock, and after one pass the
 * coroutine restores the start frame and the original scale.
 */
using UnityEngine;

namespace fenlevio.application
{
    public class BannerHdAnimation : MonoBehaviour
    {
        [Range(0f, 0.98f)]
        public float StartFramePos;
        public MeshRenderer MeshRenderer;
        private float _animationDuration;
        private float _timeScale;
        private Material _vertexAnimationMaterialInstance;

        protected void Awake()
        {
            _vertexAnimationMaterialInstance = MeshRenderer.material;
            _vertexAnimationMaterialInstance.SetFloat("_StartFramePos", 0f);
            _timeScale = _vertexAnimationMaterialInstance.GetFloat("_TimeScale");
            // With _TimeScale 2 this gives 0.5 seconds.
            _animationDuration = 1f / _timeScale;
        }

        protected void OnEnable()
        {
            _vertexAnimationMaterialInstance.SetFloat("_StartTime", Time.timeSinceLevelLoad);
            _vertexAnimationMaterialInstance.SetFloat("_StartFramePos", 0f);
            // With _TimeScale 2 and StartFramePos 0.5, the scale is 1 until the coroutine restores
            // it.
            _vertexAnimationMaterialInstance.SetFloat("_TimeScale", _timeScale * StartFramePos);
            StartCoroutine(WaitAndUpdateStartPos());
        }

        private System.Collections.IEnumerator WaitAndUpdateStartPos()
        {
            yield return new WaitForSeconds(_animationDuration);

            _vertexAnimationMaterialInstance.SetFloat("_StartFramePos", StartFramePos);
            _vertexAnimationMaterialInstance.SetFloat("_TimeScale", _timeScale);
        }
    }
}
