using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.foundation
{
	/// <summary>
	/// Added to every scene root: gives each button under it a click sound. A ButtonSoundBehaviour
	/// on the button chooses the sound (Big, Normal or None); a button without one sounds Normal.
	/// </summary>
	public class ButtonSoundInitializer : MonoBehaviour
	{
		private static MonoBehaviour _audioEngineBehaviour;

		private void Start()
		{
			Button[] buttons = GetComponentsInChildren<Button>(true);
			for (int i = 0; i < buttons.Length; i++)
			{
				string soundId = GetClickSoundId(buttons[i]);
				if (soundId != null)
				{
					buttons[i].onClick.AddListener(() => PlayClickSound(soundId));
				}
			}
		}

		private static string GetClickSoundId(Button button)
		{
			ButtonSoundBehaviour soundBehaviour = button.GetComponent<ButtonSoundBehaviour>();
			ButtonSoundBehaviour.Type type = soundBehaviour != null ? soundBehaviour.type : ButtonSoundBehaviour.Type.Normal;
			switch (type)
			{
				case ButtonSoundBehaviour.Type.Normal:
					return Sounds.UI.SMALL_BUTTON_CLICK;
				case ButtonSoundBehaviour.Type.Big:
					return Sounds.UI.BIG_BUTTON_CLICK;
				default:
					return null;
			}
		}

		private static void PlayClickSound(string soundId)
		{
			IAudioEngine audioEngine = FindAudioEngine();
			if (audioEngine != null)
			{
				audioEngine.PlaySFX(soundId);
			}
		}

		/// <summary>
		/// The loaded audio engine (a scene behaviour implementing IAudioEngine), remembered until
		/// it is destroyed.
		/// </summary>
		private static IAudioEngine FindAudioEngine()
		{
			if (_audioEngineBehaviour == null)
			{
				_audioEngineBehaviour = null;
				MonoBehaviour[] behaviours = FindObjectsOfType<MonoBehaviour>();
				for (int i = 0; i < behaviours.Length; i++)
				{
					if (behaviours[i] is IAudioEngine)
					{
						_audioEngineBehaviour = behaviours[i];
						break;
					}
				}
			}
			return _audioEngineBehaviour as IAudioEngine;
		}
	}
}
