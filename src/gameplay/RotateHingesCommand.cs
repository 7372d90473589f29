/*
 * Advances every registered hinge through the hinge engine once per call, and plays one effort
 * sound at a random volume between 0.7 and 0.9 if at least one hinge reports its rotation
 * finished.
 */
namespace fenlevio.gameplay {
    using foundation;
    using UnityEngine;

    public class RotateHingesCommand : BaseNoAllocCommand {
        [Inject] protected GameplayEngines _gameplayEngines;
        [Inject] protected RotatingHingeModel _rotatingHingeModel;

        public void Execute() {
            bool rotatingFinished = false;

            var rotatingHinges = _rotatingHingeModel.rotatingHinges;

            for (int i = 0; i < rotatingHinges.Count; ++i) {
                var hinge = rotatingHinges[i];
                // The non-short-circuit |= keeps rotating the remaining hinges after one has
                // returned true.
                rotatingFinished |= _gameplayEngines.rotatingHingeEngine.RotateHinge(hinge);
            }

            if (rotatingFinished) {
                AudioEngine.Instance.PlaySFX(
                    Sounds.Gameplay.RotatingHinge.EFFORT,
                    volume: Random.Range(0.7f, 0.9f)
                );
            }
        }
    }
}
