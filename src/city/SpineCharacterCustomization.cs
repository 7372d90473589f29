using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio
{
	/// <summary>
	/// Puts a hat on the raccoon character and plays the hat animations of the customization
	/// dialog. Sits on the character's prefab next to its SpineCharacterWrapper; SetUp must run
	/// before the other calls.
	/// </summary>
	public class SpineCharacterCustomization : MonoBehaviour
	{
		private SpineCharacterWrapper _characterWrapper;

		public HatDescriptionConfig CurrentHat { get; private set; }

		public void SetUp()
		{
			_characterWrapper = GetComponent<SpineCharacterWrapper>();
		}

		public void ConfigureHat(HatDescriptionConfig hatConfig)
		{
			CurrentHat = hatConfig;
		}

		public void ResetToNoHat()
		{
			CurrentHat = null;
		}

		public void PlayChooseHatAnimation()
		{
			PlayOneShot(SpineCharacterAnimations.Unique.RaccoonSpeech.CHOOSE_HAT);
		}

		public void PlayBuyHatAnimation()
		{
			PlayOneShot(SpineCharacterAnimations.Unique.RaccoonSpeech.CELEBRATE_HATS);
		}

		public void PlayEquipHatAnimation()
		{
			PlayOneShot(SpineCharacterAnimations.Unique.RaccoonSpeech.CELEBRATE_HATS);
		}

		public void PlayUnequipHatAnimation()
		{
			PlayOneShot(SpineCharacterAnimations.Unique.RaccoonSpeech.CHOOSE_HAT);
		}

		public void PlayShareAnimation()
		{
			PlayOneShot(SpineCharacterAnimations.Unique.RaccoonSpeech.WITH_MIRROR);
		}

		private void PlayOneShot(string animationName)
		{
			if (_characterWrapper != null)
			{
				_characterWrapper.InterruptWithOneShotAnimation(animationName);
			}
		}
	}
}
