/*
 * Contract for switching hinges: create, update and remove a hinge, and read its position from its
 * data.
 */
using UnityEngine;
using fenlevio.foundation;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
	public interface ISwitchingHingeEngine : IBaseEngine
	{
		void CreateSwitchingHinge (SwitchingHingeData data);
		void UpdateSwitchingHinge (SwitchingHingeData data);
		void RemoveSwitchingHinge (SwitchingHingeData data);
		Vector2 GetSwitchingHingePosition (SwitchingHingeData switchingHingeData);
	}
}
