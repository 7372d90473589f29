/*
 * Manages the inbox section that lists friends who asked for a life and lets the player send lives
 * back to all of them at once. Configure wires the button, the service and the child list panel,
 * and prebuilds a paused completion animation. AddRequest keeps only AskForLife requests, storing
 * each one both here and in the panel. A click disables the button and sends one SendLife request
 * per stored sender id. PlaySendingAnimation then chains heart distribution, the info label's
 * exit, the items' exit and the completion animation.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
	public class AskForLifeRequestsInboxSectionBehaviour : MonoBehaviour
	{
		public TextMeshProUGUI infoLabel;
		public Button sendLivesButton;
		public AskForLifeUserListPanel listPanel;
		public Transform heartAnimationStartingPosition;
		public CanvasGroup sendLivesButtonCanvasGroup;
		public TextMeshProUGUI completeInfoLabel;
		public Image completeEnvelopeImage;
		public Image completeTickImage;

		private ILifeRequestsService _lifeRequestsService;
		private readonly List<LifeRequest> _requestList = new List<LifeRequest>();
		/// <summary>
		/// Built paused in Configure and appended last by PlaySendingAnimation, so Configure must
		/// run before PlaySendingAnimation.
		/// </summary>
		private Sequence _completeSendingAnimation;

		public int RequestCount { get { return _requestList.Count; } }
		
		public void Configure(IImageCacheService imageCacheService, ILifeRequestsService lifeRequestsService)
		{
			sendLivesButton.AddClickListener(HandleSendLivesButtonClick);
			_lifeRequestsService = lifeRequestsService;
			listPanel.Configure(imageCacheService);
			CreateAndPauseCompleteSendingAnimation();
		}

		public void AddRequest(LifeRequest lifeRequest)
		{
			if(lifeRequest.type == LifeRequestType.AskForLife)
			{
				_requestList.Add(lifeRequest);
				listPanel.AddRequest(lifeRequest);
			}
			else
			{
				SBDebug.LogError("Live request of wrong type added to the send life request section", lifeRequest.type.ToString());
			}
			
		}

		public void PlaySendingAnimation()
		{
			// Appended steps run one after another: hearts fly to the listed friends, the info
			// label slides 200 right while fading out, the items move out, then the prebuilt
			// completion tweens play.
			var sendingSequence = DOTween.Sequence()
				.SetUpdate(true)
				.Append(listPanel.CreateDistributeHeartsAnimation(heartAnimationStartingPosition))
				.Append(DOTween.Sequence().SetUpdate(true)
				        .Insert(0, infoLabel.transform.DOLocalMoveX(200f, 0.3f).SetRelative())
					    .Insert(0,DOTween.To(()=>infoLabel.alpha, a => infoLabel.alpha = a, 0f, 0.3f))
				)
				.Append(listPanel.CreateMoveOutItemsAnimation())
				.Append(_completeSendingAnimation);
		}

		public void UpdateUIState()
		{
			infoLabel.text = L.Format(LocaKeys.FACEBOOK_inbox_outgoing_message, RequestCount);
		}

		public void SetSendButtonEnabled(bool isEnabled)
		{
			sendLivesButton.interactable = isEnabled;
		}

		void CreateAndPauseCompleteSendingAnimation()
		{
			// The send button slides out and fades at 0 s; from 0.2 s the completion label,
			// envelope and their fades play in reverse from hidden states, and the tick pops in
			// with an overshoot at 0.4 s.
			_completeSendingAnimation = DOTween.Sequence().SetUpdate(true)
			                                   .Insert(0f, sendLivesButtonCanvasGroup.transform.DOLocalMoveX(200f, 0.3f).SetRelative())
			                                   .Insert(0f, sendLivesButtonCanvasGroup.DOFade(0f, 0.3f))
			                                   .Insert(0.2f, completeInfoLabel.transform.DOLocalMoveX(-200f, 0.3f).From(true))
			                                   .Insert(0.2f, DOTween.To(()=>completeInfoLabel.alpha, a => completeInfoLabel.alpha = a, 0f, 0.3f).From())
			                                   .Insert(0.2f, completeEnvelopeImage.transform.DOScale(0f, 0.2f).From())
			                                   .Insert(0.2f, completeEnvelopeImage.DOFade(0f, 0.1f).From())
			                                   .Insert(0.4f, completeTickImage.transform.DOScale(0f, 0.2f).From().SetEase(Ease.OutBack));

			_completeSendingAnimation.Pause();
		}

		void HandleSendLivesButtonClick()
		{
			SetSendButtonEnabled(false);
			// Collects sender ids in list order, one per stored request, so duplicate senders are
			// sent twice and an empty list still calls the service.
			List<string> friendsFacebookIds = new List<string>(_requestList.Count);

			foreach (LifeRequest request in _requestList)
			{
				friendsFacebookIds.Add(request.senderFacebookUserId);
			}
			_lifeRequestsService.SendLifeRequests(LifeRequestType.SendLife, friendsFacebookIds);
		}
	}
}
