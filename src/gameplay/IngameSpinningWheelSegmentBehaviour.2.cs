/*
 * Wheel segment that can also show an extra-shots amount; a package amount of 5 is shown as "+5".
 */
namespace fenlevio.gameplay {
	using UnityEngine;
	using fenlevio.application;
	using TMPro;


	public class IngameSpinningWheelSegmentBehaviour : SpinningWheelSegmentBehaviour {

		[Header("Not Visible")]

		public TextMeshProUGUI extraShotsMultiplierLabel;

		public void ConfigureExtraShots(ExtraShotsPackageConfig shotPackage) {
			extraShotsMultiplierLabel.text = "+" + shotPackage.amount.ToString();
		}

	}
}
