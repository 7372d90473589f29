/*
 * Loops a flicker on a closed shop: a long dark pause with the sign overlay showing, then the
 * lights flash on, off and on again while the overlay is cleared.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace fenlevio.city {

public class TraderShopClosedBehaviour : MonoBehaviour
{
	public GameObject lights;
	public SpriteRenderer signOverlay;

	void OnEnable()
	{
		// Stopping first ensures that only one loop runs after the object is enabled again.
		StopAllCoroutines();

		StartCoroutine(AnimationRoutine());
	}

	IEnumerator AnimationRoutine()
	{
		var initialSignColor = signOverlay.color;

		var waitInstruction400	= new ReusableWaitForSecondsRealtime(4f);
		var waitInstruction05	= new ReusableWaitForSecondsRealtime(0.05f);
		var waitInstruction17	= new  ReusableWaitForSecondsRealtime(0.17f );
		var waitInstruction15	= new ReusableWaitForSecondsRealtime(0.15f);

		// The waits in one cycle add up to 4.54 s (4 + 0.05 + 0.17 + 0.15 + 0.17).
		while(true) {
			lights.SetActive(false);
			signOverlay.color = initialSignColor;
			yield return waitInstruction400;
			lights.SetActive(true);
			yield return waitInstruction05;
			signOverlay.color = Color.clear;
			yield return waitInstruction17;
			lights.SetActive(false);
			yield return waitInstruction15;
			lights.SetActive(true);
			yield return waitInstruction17;
		}
	}
}
}
