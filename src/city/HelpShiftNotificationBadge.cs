/*
 * Shows the badge image only while the help service reports pending notifications. Setup hides it
 * first, then, if the helpshift flag is set, starts a coroutine that polls the count once per
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using fenlevio.application;

namespace fenlevio.city
{
	public class HelpshiftNotificationBadge : MonoBehaviour
	{
		public Image image;

		private IHelpshiftService _helpshiftService;

		public void Setup(IHelpshiftService helpshiftService)
		{
			_helpshiftService = helpshiftService;
			image.enabled = false;

			var hasHelpshift = FeatureFlagsContainer.Instance != null && FeatureFlagsContainer.Instance.helpshift;

			if(hasHelpshift) {
				StartCoroutine(UpdateNotificationBadge());
			}                   
		}

		private IEnumerator UpdateNotificationBadge()
		{
			while(true) {
				int notificationCount = _helpshiftService.GetNotificationCount();
				image.enabled = notificationCount > 0;
				// Waits one frame before polling again; the loop never exits by itself.
				yield return null;
			}
		}
	}
}
