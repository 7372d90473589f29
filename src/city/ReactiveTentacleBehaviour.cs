/*
 * Plays a hide-and-return animation on the tentacle whenever its UI button is tapped. Start builds
 * one paused DOTween sequence with auto-kill off so it can be restarted, and taps that arrive
 * while it is playing are ignored.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.city {
    public class ReactiveTentacleBehaviour : MonoBehaviour {
        public Button button;
        public Image image;
        public ParticleSystem fountain;

        Sequence _sequence;

        protected void Start() {
            CreateHideTentacleAnimation();

            button.onClick.AddListener(HandleTentacleTap);
        }

        void HandleTentacleTap() {
            // IsPlaying is false while paused before the first tap and after completion, so each
            // finished run can restart from the beginning.
            if (!_sequence.IsPlaying()) {
                _sequence.Restart();
            }
        }

        void CreateHideTentacleAnimation() {
            // Timeline: from 0 to 0.2 s the Y scale squashes to 0 with the fountain started at 0,
            // the image fades out from 0.1 to 0.2 s, stays hidden until 3.2 s, then fades in by
            // 3.3 s and regrows by 3.7 s.
            _sequence = TweenFactory.UISequence()
                                    .SetAutoKill(false)
                                    .Append(transform.
                                                  DOScaleY(0, 0.2f)
                                                  .SetEase(Ease.OutQuad))
                                    .InsertCallback(0, fountain.Play)
                                    .AppendInterval(0.1f)
                                    .Insert(0.1f, image
                                                  .DOFade(0, 0.1f)
                                                  .SetEase(Ease.Linear))
                                    .AppendInterval(3)
                                    .Insert(3.2f, image.DOFade(1, 0.1f))
                                    .Insert(3.2f, transform
                                                  .DOScaleY(1, 0.5f)
                                                  .SetEase(Ease.Linear))
                                    .Pause()
                                    ;
        }
    }
}
