/*
 * Golden hinge variant that also shows a key, hiding it on disconnect and toggling it with the
 * hinge's appearance.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
	public class RotatingHingeWithKeyBehaviour : RotatingHingeBehaviour
	{
		public GameObject key;

		public override void Disconnect()
		{
			base.Disconnect();
			key.SetActive(false);
		}
		
		public override void SetAppearanceActive(bool isActive)
		{
			base.SetAppearanceActive(isActive);
			key.SetActive(isActive);
		}
	}
}
