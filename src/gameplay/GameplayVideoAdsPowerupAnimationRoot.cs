/*
 * Plays an overlay modal that reveals a power-up for the companion's current power-up type. The
 * open sequence brings in the two clap halves, then calls Dismiss at 0.8 seconds. The close
 * sequence snaps the clap shut with a flash and sound, scales up the icon with rays and glow, and
 * fades the panel. At 1.5 seconds it hides the icon and asks the shared commands to spawn the real
 * power-up. A spawn that fails is added to the companion model's unspawned count instead.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay {
    public class GameplayVideoAdsPowerupAnimationRoot : AnimatedModalSceneRoot {

        public Image rays;
        public CanvasGroup panelGroup;
        public Transform clapContainer;
        public Image topClap;
        public Image bottomClap;
        public Image clapEffect;
        public Image powerUpIcon;
        public Image powerUpIconGlow;
        public ParticleSystem clapParticles;
        public ParticleSystem flashParticles;
        public PowerUpDescriptionConfig powerUpDescriptionConfig;

        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        [Inject]
        protected CompanionModel _companionModel;

        public override ModalSceneType ModalSceneType {
            get { return ModalSceneType.Overlay; }
        }

        /// <summary>
        /// Rays, glow and clap effect start fully transparent and the icon at zero scale, so the
        /// close sequence's fades and the scale up to 3 begin from nothing.
        /// </summary>
        protected override void HandleAwake() {
            base.HandleAwake();
            rays.color = new Color(1f, 1f, 1f, 0);
            powerUpIconGlow.color = new Color(1f, 1f, 1f, 0);
            powerUpIcon.transform.localScale = Vector3.zero;

			clapEffect.color = new Color (1f, 1f, 1f, 0);
        }

        /// <summary>
        /// Reads the injected _companionModel, so it depends on injection having already happened;
        /// the icon matches the type that is later spawned.
        /// </summary>
        public override void OnPostConstruct() {
            base.OnPostConstruct();
            powerUpIcon.sprite = powerUpDescriptionConfig.GetDescriptionForType(_companionModel.powerUpType).icon;
        }

        /// <summary>
        /// Both clap halves fade in from 0 between 0.1 and 0.4 seconds while the container drops in
        /// from 200 units above, relative to its position, with an OutBack overshoot.
        /// </summary>
        protected override Sequence CreateOpenSequence() {
            return base.CreateOpenSequence()
				.Insert(0.1f, topClap.DOFade(0f, 0.3f).From())
				.Insert(0.1f, bottomClap.DOFade(0f, 0.3f).From())
				.Insert(0.1f, clapContainer.transform.DOLocalMoveY(200f,0.3f).From(true).SetEase(Ease.OutBack))
                .InsertCallback(0.8f, Dismiss);
        }

        /// <summary>
        /// Recyclable and auto-killed, so the tween is released once it completes; the last tweens
        /// end at 1.8 seconds.
        /// </summary>
        protected override Sequence CreateCloseSequence() {
            Sequence sequence = TweenFactory.UISequence()
				.SetRecyclable(true)
                .SetAutoKill(true);

			// The top clap rotates to zero over 0.1 seconds to close, then from 0.2 to 0.35 it
			// swings back to 10 degrees.
			sequence.Insert (0, topClap.transform.DOLocalRotate (Vector3.zero, 0.1f).SetEase(Ease.InQuad));
			sequence.Insert (0.2f, topClap.transform.DOLocalRotate (new Vector3 (0, 0, 10), 0.15f).SetEase(Ease.OutQuad));

			// The flash reaches full opacity at 0.11, starts fading at 0.13 and is clear by 0.23,
			// while it grows to 1.5x by 0.2.
			sequence.Insert (0.1f, clapEffect.DOFade(1f, 0.01f).SetEase(Ease.Linear));
			sequence.Insert (0.03f + 0.1f, clapEffect.DOFade(0f, 0.1f).SetEase(Ease.Linear));
			sequence.Insert (0.1f, clapEffect.transform.DOScale(1.5f, 0.1f).SetEase(Ease.OutQuad));

			// The sound fires at 0.1, the moment the clap closes and the flash starts.
			sequence.InsertCallback (0.1f, PlayMagicSound);

			sequence.InsertCallback (0.4f, PlayClapParticles);

			// From 0.4 the icon grows from zero to 3x over 0.5 seconds. Meanwhile it travels from
			// the clap particles' local position to its own over 0.3 seconds, because the move
			// uses From.
			sequence.Insert (0.4f, powerUpIcon.transform.DOScale (3f,  0.5f).SetEase (Ease.OutQuad))
				.Insert (0.4f, powerUpIcon.transform.DOLocalMove (clapParticles.transform.localPosition, 0.3f).SetEase (Ease.OutQuad).From ());

            sequence.Insert(0.5f, rays.DOFade(1f, 0.3f));
            sequence.Insert(0.5f, powerUpIconGlow.DOFade(0.5f, 0.1f));
			// The panel fades out and moves 50 units down from where it is, between 0.7 and 1.0.
			sequence.Insert(0.7f, panelGroup.DOFade(0f, 0.3f));
			sequence.Insert(0.7f, panelGroup.transform.DOLocalMoveY(-50f, 0.3f).SetRelative());

			// The flash, spawn, ray burst and glow fade-out all start together at 1.5.
			sequence.InsertCallback (1.5f, ShowFlashAndSpawnPowerUp);
			
			sequence.Insert(1.5f, rays.transform.DOScale(2f, 0.3f));
            sequence.Insert(1.5f, rays.DOFade(0f, 0.3f));


            sequence.Insert(1.5f, powerUpIconGlow.DOFade(0f, 0.1f));
            
			

            return sequence;
        }

		private void PlayClapParticles() {
			clapParticles.Play ();
		}

        private void ShowFlashAndSpawnPowerUp() {
            flashParticles.Play();
            // The icon is made transparent at the moment the real power-up is spawned.
            powerUpIcon.color = Color.clear;
            var spawned = _gameplayNoAllocCommands.SpawnPowerUpOfTypeCommand.Execute(_companionModel.powerUpType, false);
            if (spawned) {
                _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.POWERUP_SPAWNING, true);
            } else {
                // A failed spawn is kept as a count on the companion model rather than dropped.
                _companionModel.unspawnedPowerUpsCount++;
            }

        }

		/// <summary>
		/// Fired by the close sequence at 0.1 seconds, the moment the clap closes.
		/// </summary>
		private void PlayMagicSound() {
			_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.UI.REWARD_HIGHLIGHT, true);
		}
    }
}
