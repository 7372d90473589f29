/*
 * Passes a selected customization item to the name label, which gets its id and progress-lock
 * state, and to the button container, which also gets the content service.
 */
using UnityEngine;
using fenlevio.application;

namespace fenlevio.city
{
	public class CharacterCustomizationInformationUIContainer : MonoBehaviour
	{
		public AnimatedCustomizationNameLabel animatedNameLabel;
		public AnimatedCustomizationButtonContainer animatedCustomizationButtonContainer;
			
		public void Configure(CharacterCustomizationItemVO item, ContentService contentService)
		{
			animatedNameLabel.Configure(item.id, item.IsLockedByProgress());
			animatedCustomizationButtonContainer.Configure(item, contentService);
		}
	}
}
