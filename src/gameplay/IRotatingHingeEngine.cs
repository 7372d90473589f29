/*
 * Contract for rotating hinges: create, destroy, read position, toggle appearance and rotate, with
 * RotateHinge reporting its outcome as a bool.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public interface IRotatingHingeEngine
	{
		void SetupWithSpineCharacter (SpineCharacterWrapper character);
		void Create (RotatingHingeData hinge);
		void Destroy (RotatingHingeData hinge);
		Vector2 GetHingePosition (RotatingHingeData hinge);
		bool RotateHinge (RotatingHingeData hingeData);
		void SetRotatingHingeAppearanceActive (RotatingHingeData hingeData, bool isActive);
	}
}
