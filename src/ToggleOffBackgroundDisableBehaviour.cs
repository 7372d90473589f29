/*
 * Hides offGraphic while the toggle is on and shows it while off. It listens to the toggle only
 * while enabled and syncs once on each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleOffBackgroundDisableBehaviour : MonoBehaviour
{
	public Toggle toggle;
	public Image offGraphic;

	private void OnEnable()
	{
		toggle.onValueChanged.AddListener(SetOffGraphicInactive);
		SetOffGraphicInactive(toggle.isOn);
	}

	private void OnDisable()
	{
		toggle.onValueChanged.RemoveListener(SetOffGraphicInactive);
	}

	private void SetOffGraphicInactive(bool inactive)
	{
		offGraphic.gameObject.SetActive(!inactive);
	}
}
