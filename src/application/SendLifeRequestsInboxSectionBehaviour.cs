/*
 * Manages the inbox section for lives that friends sent to the player. It counts SendLife requests
 * and shows them in the list panel. The accept button hides itself and consumes the next request
 * through the service. UpdateUIState sets the button's amount from the free life slots. The play
 * methods run a completed label forward or backward alongside the panel's animations.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace fenlevio.application
{
    public class SendLifeRequestsInboxSectionBehaviour : MonoBehaviour
    {
        public TextMeshProUGUI infoLabel;
        public TextMeshProUGUI completedLabel;
        public SendLifeUserListPanel sendLifeUserListPanel;
        public AcceptLivesButtonBehaviour acceptLivesButton;
        public int RequestCount { get; private set; }

        private ILivesModelReadonly _livesInventory;
        private LivesConfig _livesConfig;
        private ILifeRequestsService _lifeRequestsService;

        private Sequence _completedLabelSequence;

        void Awake ()
        {
            acceptLivesButton.tapSignal.AddListener(HandleAcceptButton);

            // Built once, paused and not auto-killed, so it can be played forward and backward
            // repeatedly; after 0.5 s the label slides in from 200 left and fades in.
            _completedLabelSequence = DOTween.Sequence().SetUpdate(true).SetAutoKill(false)
                                    .Insert(0.5f, completedLabel.transform.DOLocalMoveX(-200f, 0.3f).From(true))
                                    .Insert(0.5f, DOTween.To(() => completedLabel.alpha, a => completedLabel.alpha = a, 0f, 0.3f).From())
                                    .Pause();
        }

        void HandleAcceptButton()
        {
            acceptLivesButton.PlayHideAnimation();
            _lifeRequestsService.ConsumeNextRequestOfType(LifeRequestType.SendLife);
        }

        /// <summary>
        /// Must run before UpdateUIState or an accept tap, since both use these references.
        /// </summary>
        public void Configure(IImageCacheService imageCacheService, ILivesModelReadonly livesInventory, LivesConfig livesConfig, ILifeRequestsService lifeRequestsService)
        {
            _livesInventory = livesInventory;
            _livesConfig = livesConfig;
            _lifeRequestsService = lifeRequestsService;
            sendLifeUserListPanel.Configure(imageCacheService);
        }

        public void AddRequest(LifeRequest lifeRequest)
        {
            if(lifeRequest.type == LifeRequestType.SendLife)
            {
                sendLifeUserListPanel.AddRequest(lifeRequest);
                RequestCount += 1;
            }
            else
            {
                SBDebug.LogError("Live request of wrong type added to the send life request section", lifeRequest.type.ToString());
            }
        }

        public void PlayPendingLifeAnimation(LifeRequest lifeRequest)
        {
            _completedLabelSequence.PlayBackwards();
            sendLifeUserListPanel.PlayPendingLifeAnimation(lifeRequest);
        }

        public void PlayLifeRefillAnimation(LifeRequest lifeRequest)
        {
            _completedLabelSequence.PlayForward();
            sendLifeUserListPanel.PlayLifeRefillAnimation(lifeRequest);
        }

        public void UpdateUIState()
        {
            int currentLives = _livesInventory.GetLives();
            int maxLives = _livesConfig.GetLivesMax(_livesInventory);
            // Offers only as many lives as both fit under the maximum and are covered by requests:
            // with 5 max, 3 current and 4 requests the button shows plus 2. At full lives or with
            // no requests, the button becomes non-interactable and its amount label is hidden.
            int livesRangeWeCanCompensate    = Mathf.Min(maxLives - currentLives, RequestCount);
            if (livesRangeWeCanCompensate > 0)
            {
                acceptLivesButton.SetInteractable(true);
                acceptLivesButton.SetAmount(livesRangeWeCanCompensate);
            }
            else
            {
                acceptLivesButton.SetInteractable(false);
            }
            infoLabel.text = L.Format(LocaKeys.FACEBOOK_inbox_incoming_message, RequestCount);
        }
    }
}
