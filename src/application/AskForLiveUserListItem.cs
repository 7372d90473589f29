/*
 * Represents one friend entry: it loads the sender's profile picture through the image cache, pops
 * its frame in with a delay based on list position, and provides tweens for receiving a heart and
 * sliding out. The show sequence is kept so that the heart animation can finish it early and
 * OnDestroy can kill it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
    public class AskForLiveUserListItem : MonoBehaviour
    {
        public ImageCacheSpriteBehaviour profilePicture;
        public Image heart;
        public Transform profilePictureFrame;
        public CanvasGroup canvasGroup;

        private Sequence _showSequence;
        
        public void Configure(LifeRequest lifeRequest, IImageCacheService imageCacheService)
        {
            profilePicture.Configure(imageCacheService);
            profilePicture.ImageId = "fb" + lifeRequest.senderFacebookUserId;
            
            // The heart starts fully transparent so it stays hidden until the receive animation
            // fades it in.
            heart.color = new Color(1f, 1f, 1f, 0f);
        }

        public void PlayShowAnimation(int index)
        {
            // A delay of 0.1 s per index staggers the items; the third item (index 2) pops in
            // after 0.2 s.
            _showSequence = DOTween.Sequence()
                             .SetUpdate(true)
                             .Insert(0,profilePictureFrame.DOScale(0f, 0.3f).From().SetEase(Ease.OutBack))
                             .SetDelay(index*0.1f);
        }

        public Tween CreateReceiveHeartAnimation(Transform heartAnimationStartingPoint)   
        {
            return DOTween.Sequence().SetUpdate(true)
                            .InsertCallback(0f, CompleteShowSequence)
                            .Insert(0, heart.DOFade(1f, 0.05f))
                            .Insert(0, heart.transform.DOScale(1.5f, 0.4f))
                            .Insert(0, heart.transform.DOMoveX(heartAnimationStartingPoint.position.x, 0.5f).From().SetEase(Ease.OutSine))
                            .Insert(0, heart.transform.DOMoveY(heartAnimationStartingPoint.position.y, 0.5f).From().SetEase(Ease.InSine))
                            .Insert(0.4f, heart.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack));
        }

        public Tween CreateMoveOutAnimation()
        {
            return DOTween.Sequence().SetUpdate(true)
			                     .Insert(0, canvasGroup.transform.DOLocalMoveX(200f, 0.3f).SetRelative().SetEase(Ease.InSine))
			                     .Insert(0.2f, canvasGroup.DOFade(0f,0.1f));
        }

        void CompleteShowSequence()
        {
            if (_showSequence != null)
            {
                _showSequence.Complete();
            }
        }

        void OnDestroy()
        {
            if (_showSequence != null)
            {
                _showSequence.Kill();
            }
        }
    }
}
