/*
 * Sets up a companion from a Spine character, hides it, plays its animations and returns the
 * power-up launch position.
 */
using fenlevio.foundation;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
	public interface ICompanionEngine : IBaseEngine
	{
		void SetupWithSpineCharacter(SpineCharacterWrapper character);
		void HideCompanion();
		void PlayCharacterAnimation(CompanionCharacterAnimation animation);
		UnityEngine.Vector3 GetPowerUpLaunchPosition();
	}
}
