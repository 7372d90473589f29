/*
 * Lets a tab show or hide its friend list content and turn its button on or off.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class FriendSelectorTabBehaviour : MonoBehaviour
	{
		public Button tabButton;
		public FriendSelectorContentBehaviour contentBehaviour;
		public Image backgroundImage;

		public void SetContentVisible(bool isVisible)
		{
			// Content stays hidden when it has no items, even if asked to be visible.
			contentBehaviour.gameObject.SetActive(isVisible && contentBehaviour.IsEmpty() != true);
		}

		public void SetButtonEnabled(bool isEnabled)
		{
			tabButton.enabled = isEnabled;
		}
	}
}
