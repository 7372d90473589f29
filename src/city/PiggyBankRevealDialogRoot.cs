/*
 * Reveal dialog in which the player taps a piggy bank until it breaks: each tap plays a squash,
 * hop and tilt, then shows the next crack image. After the last crack, input is locked while a
 * copied material is animated and the bank is hidden. Coin particles and an explosion sound then
 * play, and the dialog dismisses itself a second later. The tap count and the running tap sequence
 * are the only state shared between taps.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using fenlevio.foundation;
using System.Collections;
using fenlevio.application;

namespace fenlevio.city
{
    public class PiggyBankRevealDialogRoot : AnimatedModalSceneRoot
    {
        [Inject]
        protected CommandFactory _commandFactory = null;

        [Space]
        [Header("The root is moved in the z axis because the flying coins particle effect is visible in other game cameras")]
        public GameObject piggyBankImagesGroup;
        public Image piggybank; 
        public Button tapButton;
        public ParticleSystem flyingCoinsParticleSystem;
        public Image[] cracks;
        public Material colorSpriteMaterial;
        public CanvasGroup piggyBankAndCoinsGroup;
        public Transform backgroundEffects;

        /// <summary>
        /// Number of cracks shown so far; it also picks the next crack, the tilt direction and the
        /// tap pitch.
        /// </summary>
        private int _tapCount;
        private Sequence _tapSequence;

        /// <summary>
        /// Cracks start hidden and are revealed one per tap.
        /// </summary>
        public override void OnPostConstruct()
        {
            tapButton.AddClickListener(HandlePiggyTap);

            foreach(Image crack in cracks)
            {
                crack.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The effects stay off while the bank and coins fade in, then switch on and grow from zero
        /// scale along with the aura sound.
        /// </summary>
        protected override Sequence CreateOpenSequence()
        {
            backgroundEffects.gameObject.SetActive(false);

            return TweenFactory.UISequence()
                                .Append(piggyBankAndCoinsGroup.DOFade(0, 0.25f).From())
                                .AppendCallback(() => backgroundEffects.gameObject.SetActive(true))
                                .AppendCallback(() => AudioEngine.Instance.PlaySFX(Sounds.PiggyBankReveal.AURA, false, 0, 1f, 0.3f))
                                .Append(backgroundEffects.DOScale(Vector3.zero, 0.2f).From());
        }

        private void HandlePiggyTap()
        {
            // Finishing the previous tap with its callbacks first runs its crack callback, so
            // _tapCount is up to date, and puts the bank back at rest, so originalY is not read in
            // the middle of a hop.
            if (_tapSequence != null && !_tapSequence.IsComplete())
            {
                _tapSequence.Complete(withCallbacks: true);
            }

            // With no crack images, taps do nothing and the explosion never starts.
            if (_tapCount < cracks.Length)
            {
                // Tilt alternates: tap 0 leans with -1, tap 1 with +1. Pitch rises 0.1 per crack
                // already shown, for example 1.2 on the third tap.
                float tiltSignal = ((_tapCount % 2) != 0) ? 1f : -1f;
                float originalY = piggybank.transform.localPosition.y;

                _tapSequence = TweenFactory.UISequence()
                        .AppendCallback(() => AudioEngine.Instance.PlaySFX(Sounds.PiggyBankReveal.TAP, false, 0, 1f + 0.1f * _tapCount))
                        .Append(piggybank.transform.DOScaleY(0.9f, 0.07f))
                        .Join(piggybank.transform.DOLocalMoveY(originalY + 30f, 0.07f))

                        .Append(piggybank.transform.DOScaleY(1f, 0.07f))
                        .Join(piggybank.transform.DOLocalMoveY(originalY, 0.07f))

                        .Join(piggybank.transform.DORotate(new Vector3(0, 0, Random.Range(4f, 7f) * tiltSignal), 0.07f))
                        .AppendCallback(() =>
                        {
                            // The count advances only here, at the end of the sequence, and the
                            // tap that shows the last crack starts the explosion.
                            cracks[_tapCount].gameObject.SetActive(true);
                            _tapCount++;

                            if (_tapCount >= cracks.Length)
                            {
                                StartCoroutine(ExplodePiggyAndDismiss());
                            }
                        });
            }
        }

        private IEnumerator ExplodePiggyAndDismiss()
        {
            BlockInputToken token = _blockInputEngine.LockInput("piggy explode");

            // The copy is assigned to the bank and to every crack, so animating _Amount changes
            // them all together without touching the colorSpriteMaterial asset.
            Material newColorSpriteMaterial = new Material(colorSpriteMaterial);
            int amountPropertyId = Shader.PropertyToID("_Amount");

            piggybank.material = newColorSpriteMaterial;
            foreach(Image crack in cracks)
            {
                crack.material = newColorSpriteMaterial;
            }

            Sequence explosionSequence = TweenFactory.UISequence()
                .Append(DOTween.To(() => newColorSpriteMaterial.GetFloat(amountPropertyId), (a) => newColorSpriteMaterial.SetFloat(amountPropertyId, a), 1, 0.3f))
                       .Join(piggybank.transform.DOShakePosition(0.3f, 1.0f, 10, 90, false, true))
                       .Join(piggybank.transform.DOScale(Vector3.one * 1.2f, 0.3f))
                .AppendCallback(() => piggyBankImagesGroup.gameObject.SetActive(false));

            // Particles and sound wait until the bank images are hidden.
            yield return explosionSequence.WaitForCompletion();

            flyingCoinsParticleSystem.Play();
            AudioEngine.Instance.PlaySFX(Sounds.PiggyBankReveal.EXPLOSION);

            // This wait uses scaled game time; input is unlocked only after it, just before
            // dismissing.
            yield return new WaitForSeconds(1f);

            _blockInputEngine.UnlockInput(token);
            Dismiss();
        }
    }
}
