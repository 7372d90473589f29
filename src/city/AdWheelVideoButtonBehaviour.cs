/*
 * Switches between the watch button and an activity indicator while the object is enabled. A
 * coroutine polls the ad service every frame. The button shows only when the service state is
 * OffersAvailable and the panel is not forcing waiting mode.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class AdWheelVideoButtonBehaviour : MonoBehaviour
	{		
		public Button watchButton;
		public GameObject activityIndicator;
		public ButtonSignal watchButtonSignal = new ButtonSignal();

		IVideoAdsService _videoAdsService;
		bool _isWaitingModeForced;
		Sequence _clappingSequence;

		public void Setup(IVideoAdsService videoAdsService)
		{
			_videoAdsService = videoAdsService;
		}
		
		public void SetForcedWaitingMode(bool isForced)
		{
			_isWaitingModeForced = isForced;		
		}
		
		void Awake()
		{
			watchButtonSignal.BindToButton(watchButton);
		}
		
		/// <summary>
		/// Unity stops an object's coroutines when it is deactivated, so each enable starts exactly
		/// one polling loop.
		/// </summary>
		void OnEnable()
		{
			StartCoroutine(VideoAdStatusRoutine());
		}

		void SetWaitingMode(bool isWaiting)
		{
			activityIndicator.SetActive(isWaiting);
			watchButton.gameObject.SetActive(!isWaiting);
		}
		
		IEnumerator VideoAdStatusRoutine()
		{
			while (true)
			{
				// Until Setup supplies the service, the loop leaves the current visuals untouched.
				if (_videoAdsService != null)
				{
					VideoAdsService.State state = _videoAdsService.GetState();
					SetWaitingMode(_isWaitingModeForced || state != VideoAdsService.State.OffersAvailable);
				}
				yield return null;
			}
		}
	}
}
