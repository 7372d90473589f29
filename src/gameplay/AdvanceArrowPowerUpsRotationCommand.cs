/*
 * Advances the rotation of every arrow power-up still sitting on a bubble in the level model
 * through the arrow sub-engine, and plays a single switch sound only if at least one arrow
 * rotated.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay {
    public class AdvanceArrowPowerUpsRotationCommand : BaseNoAllocCommand {
        [Inject] protected IPowerUpsEngine _powerUpsEngine;
        [Inject] protected LevelModel levelModel;
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected IAudioEngine _audioEngine;

        public void Execute() {
            var didRotate = false;
            for (int i = 0; i < levelModel.powerUpDataList.Count; i++) {
                var powerUp = levelModel.powerUpDataList[i];

                // Arrows in any state other than OnBubble keep their rotation.
                if(powerUp.ArrowPowerUpData != null && powerUp.state == PowerUpState.OnBubble) {
                    _powerUpsEngine.ArrowSubEngine.AdvancePowerUpRotation(powerUp.ArrowPowerUpData);
                    didRotate = true;
                }
            }

            if (didRotate)
                _audioEngine.PlaySFX(Sounds.Gameplay.ArrowPowerup.SWITCH);
        }
    }
}
