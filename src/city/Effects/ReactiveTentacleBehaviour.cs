/*
 * Plays a hide-and-return animation on a tapped tentacle button; the sequence is built once in
 * Start and restarted on taps.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.city.Effects
{
    public class ReactiveTentacleBehaviour : MonoBehaviour {
        
        public Button button;
        public Image image;
        public ParticleSystem fountain;
        
        private Sequence _sequence;

        protected void Start()
        {
            CreateHideTentacleAnimation();
            button.onClick.AddListener(HandleTentacleTap);
        }

        private void HandleTentacleTap()
        {
            // Taps made while the animation is playing are ignored.
            if( ! _sequence.IsPlaying()){
                _sequence.Restart();
            }
        }

        private void CreateHideTentacleAnimation() {
            // Kept alive and paused so Restart can replay it, and updated independently of
            // Time.timeScale. Timeline: squash to zero height over 0.2 s, with the fountain
            // starting at 0 and a fade-out from 0.1 s, hidden until 3.2 s, faded back in by 3.3 s,
            // then scaled back up until 3.8 s.
            _sequence = DOTween.Sequence()
                
                .SetAutoKill(false)
                .SetUpdate(true)
                
                .Append(transform.DOScaleY(0, 0.2f).SetEase(Ease.Flash))              
                .InsertCallback(0.0f, fountain.Play)
                .Insert(0.1f, image.DOFade(0, 0.1f).SetEase(Ease.InQuad))
                .AppendInterval(3.0f)
                .Insert(3.2f, image.DOFade(1f, 0.1f))
  
                .Append(transform.DOScaleY(1, 0.5f).SetEase(Ease.OutQuart))
                .Pause();
        }
    }
}
