/*
 * One row in a list of life requests, showing the sender's profile picture and a heart through
 * three animated stages. Configure sets the data. PlayShowAnimation must run before
 * PlayPendingAnimation or PlayLifeAnimation, because both call Complete on the sequence it stores.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
    public class SendLifeUserListItem : MonoBehaviour
    {
        public ImageCacheSpriteBehaviour profilePicture;
        public Image heart;
        public Image profilePictureImage;
        public SpinningDotsCircleBehaviour circle;
        public Transform profilePictureFrame;

        public LifeRequest LifeRequest { get; private set; }

        private Sequence _showSequence;

        public void Configure(LifeRequest lifeRequest, IImageCacheService imageCacheService)
        {
            profilePicture.Configure(imageCacheService);
            LifeRequest = lifeRequest;
            // The image id is the sender's Facebook id prefixed with "fb", so sender 123 gives
            // "fb123".
            profilePicture.ImageId = "fb" + lifeRequest.senderFacebookUserId;
        }
        public void PlayShowAnimation(int index)
        {
            // SetUpdate(true) runs the sequence on unscaled time. From() animates from the given
            // values to the current ones. The frame pops in at 0 s and the heart at 0.1 s, and the
            // whole sequence is delayed by the index, so row 3 starts 0.3 s late.
            _showSequence = DOTween.Sequence().SetUpdate(true)
                .Insert(0.1f + 0f, heart.DOFade(0f, 0.3f).From())
                .Insert(0.1f + 0f, heart.transform.DOScale(1.5f, 0.3f).From())
                .Insert(0f, profilePictureFrame.DOScale(0f, 0.3f).From().SetEase(Ease.OutBack))
                .SetDelay(index * 0.1f);

        }
        
        public void PlayPendingAnimation()
        {
            // Completing jumps the show animation to its end state, so the pending scale starts
            // from the final pose rather than mid-tween.
            _showSequence.Complete();
            heart.transform.DOScale(1.1f, 0.3f);
            circle.gameObject.SetActive(true);
        }
        
        public void PlayLifeAnimation()
        {
            _showSequence.Complete();
            circle.gameObject.SetActive(false);
            // Over 0.5 s the heart fades, scales up and arcs 150 units left and 400 up, while the
            // picture tints to a translucent grey in 0.3 s.
            DOTween.Sequence().SetUpdate(true)
                .Insert(0f, heart.DOFade(0f, 0.5f))
                .Insert(0f, heart.transform.DOLocalMoveX(-150, 0.5f).SetRelative().SetEase(Ease.OutSine))
                .Insert(0f, heart.transform.DOLocalMoveY(400, 0.5f).SetRelative().SetEase(Ease.InSine))
                .Insert(0f, heart.transform.DOScale(1.5f, 0.5f))
                .Insert(0f, profilePictureImage.DOColor(new Color(.9f,.9f,.9f,.7f), .3f));
            
        }

        private void OnDestroy()
        {
            // The null check is needed because the sequence exists only after PlayShowAnimation
            // has run.
            _showSequence?.Kill();
        }
    }

}
