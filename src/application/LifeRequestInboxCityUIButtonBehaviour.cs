/*
 * Drives the city inbox button. Configure stores the life-request and Helpshift services and binds
 * the button to buttonSignal. Two coroutines, started on enable, share the _hasRequests flag. One
 * polls every real-time second and shows the notification icon when the life-request inbox has
 * requests or, with the Helpshift inbox enabled, when there are unread campaigns. The other builds
 * a reusable shake tween for the envelope and replays it every six seconds while the flag is set.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
    /// <summary>
    /// Monobehaviour to handle the city UI button for the life request inbox
    /// </summary>
    public class LifeRequestInboxCityUIButtonBehaviour : MonoBehaviour
    {
        #region public members
        public Image envelope;
        public Image notificationIcon;
        /// <summary>
        ///  its a button inside
        /// </summary>
        public Button inboxButton;
        #endregion

        #region private members
        /// <summary>
        /// Built once per enable and kept alive with auto-kill off, so Restart can replay it. It is
        /// killed on destroy.
        /// </summary>
        private Sequence _shakeSequence;
        private ILifeRequestsService _lifeRequestService;
        private IHelpshiftService _helphiftService;
        #endregion
        
        #region public methods

        /// <summary>
        /// Bound to inboxButton only when Configure runs, so clicks before Configure do not reach
        /// it.
        /// </summary>
        public readonly ButtonSignal buttonSignal = new ButtonSignal();
        
        public void Configure(ILifeRequestsService lifeRequestService, IHelpshiftService helpshiftService, bool isHelpshiftInboxEnabled)
        {
            _lifeRequestService = lifeRequestService;
            _helphiftService = helpshiftService;
            _isHelpshiftInboxEnabled = isHelpshiftInboxEnabled;
            buttonSignal.BindToButton(inboxButton);
        }
        #endregion
        #region private methods
        /// <summary>
        /// Configure may run after OnEnable. The poll checks each service for null, so it only
        /// shows the icon once the services are present.
        /// </summary>
        private void OnEnable()
        {
            StartCoroutine(ShakeEnvelopeRoutine());
            StartCoroutine(CheckInboxRoutine());
        }

        /// <summary>
        /// Written by the poll and read by the shake loop. It stays false until the first poll, one
        /// second after enable.
        /// </summary>
        private bool _hasRequests = false;
        private bool _isHelpshiftInboxEnabled;

        private IEnumerator CheckInboxRoutine()
        {
            // One wait object is reused for every poll instead of allocating a new wait each loop.
            var waitInstruction = new ReusableWaitForSecondsRealtime(1f);
            while (true)
            {
                yield return waitInstruction;
                var hasLifeRequests = false;
                var hasUnreadCampaigns = false;
                if (_lifeRequestService != null && _lifeRequestService.InboxData != null)
                {
                    hasLifeRequests = _lifeRequestService.InboxData.HasRequests();
                }

                // Helpshift campaigns count only when the flag passed to Configure is true.
                // Otherwise unread campaigns never light the icon.
                if (_helphiftService != null && _isHelpshiftInboxEnabled)
                {
                    hasUnreadCampaigns = _helphiftService.GetUnreadCampaignsCount() > 0;  
                }

                _hasRequests = hasLifeRequests || hasUnreadCampaigns;
                notificationIcon.enabled = _hasRequests;
            }
        }

        /// <summary>
        /// Any earlier sequence is killed first, so enabling the button again does not leave an old
        /// shake tween running alongside the new one.
        /// </summary>
        private IEnumerator ShakeEnvelopeRoutine()
        {
            _shakeSequence?.Kill();
            // Swings the envelope to +10°, then back and forth between ±10°, and ends at 0°. That
            // is 0.05 + 5 × 0.10 + 0.05 = 0.6 s in total. It is paused until a restart.
            _shakeSequence = 
                TweenFactory.UISequence()
                    .SetAutoKill(false)
                    .Append(envelope.transform.DORotate(new Vector3(0, 0, 10), 0.05f).SetEase(Ease.OutQuad))
                    .Append(envelope.transform.DORotate(new Vector3(0, 0, -10), 0.10f).SetEase(Ease.InOutQuad))
                    .Append(envelope.transform.DORotate(new Vector3(0, 0, 10), 0.10f).SetEase(Ease.InOutQuad))
                    .Append(envelope.transform.DORotate(new Vector3(0, 0, -10), 0.10f).SetEase(Ease.InOutQuad))
                    .Append(envelope.transform.DORotate(new Vector3(0, 0, 10), 0.10f).SetEase(Ease.InOutQuad))
                    .Append(envelope.transform.DORotate(new Vector3(0, 0, -10), 0.10f).SetEase(Ease.InOutQuad))
                    .Append(envelope.transform.DORotate(new Vector3(0, 0, 0), 0.05f).SetEase(Ease.InQuad))
                    .Pause();

            while (true)
            {
                // This uses scaled time, unlike the poll, so the shake timer stops while the time
                // scale is zero. The shake can lag the icon by up to six seconds.
                yield return new WaitForSeconds(6f);
                if (_hasRequests)
                {
                    _shakeSequence.Restart();
                }
            }
        }
      
        private void OnDestroy()
        {
            _shakeSequence?.Kill();
        }
        #endregion
    }
}
