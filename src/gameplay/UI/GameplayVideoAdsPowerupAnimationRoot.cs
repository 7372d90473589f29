/*
 * Modal animation that shows a power-up icon and then spawns that power-up into gameplay. The icon
 * comes from the companion model's power-up type. The open sequence brings in the clapper and
 * calls Dismiss by itself at 0.8 s. The close sequence plays the clap, grows the icon and fades
 * the panel, and at 1.5 s spawns the power-up. If spawning fails, the companion model's unspawned
 * count rises and no spawn sound plays.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay.UI {
    public class GameplayVideoAdsPowerupAnimationRoot : AnimatedModalSceneRoot {
        public Image           rays;
        public CanvasGroup     panelGroup;
        public Transform       clapContainer;
        public Image           topClap;
        public Image           bottomClap;
        public Image           clapEffect;
        public Image           powerUpIcon;
        public Image           powerUpIconGlow;
        public ParticleSystem  clapParticles;
        public ParticleSystem  flashParticles;
        public PowerUpDescriptionConfig powerUpDescriptionConfig;

        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject] protected CompanionModel _companionModel;

        public override bool RequiresDarkBackground { get { return false; } }

        protected override void HandleAwake() {
            base.HandleAwake();
            // The rays, glow and clap flash start transparent, and the icon starts at zero scale,
            // so the close sequence can bring them in.
            rays.color = new Color(1, 1, 1, 0);
            powerUpIconGlow.color = new Color(1, 1, 1, 0);
            powerUpIcon.transform.localScale = Vector3.zero;
            clapEffect.color = new Color(1, 1, 1, 0);
        }

        public override void OnPostConstruct() {
            base.OnPostConstruct();
            powerUpIcon.sprite = powerUpDescriptionConfig.GetDescriptionForType(_companionModel.powerUpType).icon;
        }

		protected override Sequence CreateOpenSequence() {
			Sequence sequence = base.CreateOpenSequence();
			// With From, both claps fade in from transparent between 0.1 and 0.4 s. With
			// From(true), the container rises from 200 units above its local Y position and
			// overshoots slightly.
			sequence.Insert(0.1f, topClap.DOFade(0f, 0.3f).From());
            sequence.Insert(0.1f, bottomClap.DOFade(0f, 0.3f).From());
            sequence.Insert(0.1f, clapContainer.transform.DOLocalMoveY(200f, 0.3f).From(true).SetEase(Ease.OutBack));
            sequence.InsertCallback(0.8f, Dismiss);
            return sequence;
        }

		protected override Sequence CreateCloseSequence() {
			// This is a new sequence rather than the base close sequence. SetUpdate(true) runs it
			// on unscaled time, so it still plays when the time scale is zero.
			Sequence sequence = DOTween.Sequence().SetRecyclable(true).SetAutoKill(true).SetUpdate(true);
			// The top clap snaps shut by 0.1 s. The flash pops between 0.1 and 0.23 s with the
			// magic sound, and the clap reopens to 10 degrees from 0.2 s.
			sequence.Insert(0f, topClap.transform.DOLocalRotate(Vector3.zero, 0.1f).SetEase(Ease.InQuad));
			sequence.Insert(0.2f, topClap.transform.DOLocalRotate(new Vector3(0f, 0f, 10f), 0.15f).SetEase(Ease.OutQuad));
            sequence.Insert(0.1f, clapEffect.DOFade(1f, 0.01f).SetEase(Ease.Linear));
			sequence.Insert(0.13f, clapEffect.DOFade(0f, 0.1f).SetEase(Ease.Linear));
			sequence.Insert(0.1f, clapEffect.transform.DOScale(1.5f, 0.1f).SetEase(Ease.OutQuad));
            sequence.InsertCallback(0.1f, PlayMagicSound);
			sequence.InsertCallback(0.4f, PlayClapParticles);
			// From 0.4 s the icon flies in from the clap particles' local position while growing
			// to 3. The rays and glow appear at 0.5 s, and the panel fades and drops 50 units from
			// 0.7 s.
			sequence.Insert(0.4f, powerUpIcon.transform.DOScale(3f, 0.5f).SetEase(Ease.OutQuad));
			sequence.Insert(0.4f, powerUpIcon.transform.DOLocalMove(clapParticles.transform.localPosition, 0.3f).From().SetEase(Ease.OutQuad));
            sequence.Insert(0.5f, rays.DOFade(1f, 0.3f));
            sequence.Insert(0.5f, powerUpIconGlow.DOFade(0.5f, 0.1f));
            sequence.Insert(0.7f, panelGroup.DOFade(0f, 0.3f));
            sequence.Insert(0.7f, panelGroup.transform.DOLocalMoveY(-50, 0.3f).SetRelative());
            // At 1.5 s the power-up spawns while the rays expand and fade, so the sequence ends at
            // 1.8 s.
            sequence.InsertCallback(1.5f, ShowFlashAndSpawnPowerUp);
            sequence.Insert(1.5f, rays.transform.DOScale(2, 0.3f));
            sequence.Insert(1.5f, rays.DOFade(0f, 0.3f));
            sequence.Insert(1.5f, powerUpIconGlow.DOFade(0f, 0.1f));

            return sequence;
        }

        private void PlayClapParticles() {
            clapParticles.Play();
        }

        private void ShowFlashAndSpawnPowerUp() {
            flashParticles.Play();
            // The icon is hidden at the moment the gameplay power-up is spawned in its place.
            powerUpIcon.color = Color.clear;
            var success = _gameplayNoAllocCommands.SpawnPowerUpOfTypeCommand.Execute(_companionModel.powerUpType, false);
            if (success) {            
                _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.POWERUP_SPAWNING, true);
            }
            else {
                _companionModel.unspawnedPowerUpsCount++;
            }
        }

        private void PlayMagicSound () {
            _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.UI.REWARD_HIGHLIGHT, true);
        }
	}
}
