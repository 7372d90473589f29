/*
 * Animates the trader in an opened shop with three independent looping coroutines, started on each
 * enable: a hat-raising wave every 5 to 7 s, eye blinks every 2 to 4 s, and a chase of lights that
 * advances one step every 0.3 s. StopAllCoroutines runs first so that repeated enables do not
 * stack loops.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using fenlevio.foundation;

namespace fenlevio.city {

public class TraderShopOpenedBehaviour : MonoBehaviour
{
	[Header("Blinking")]
	public GameObject closedEyes;
	[Header("Waving")]
	public GameObject armIdle;
	public Transform armWithHat;
	public GameObject hat;
	public GameObject armHat;
	public GameObject openMouth;
	[Header("Lights")]
	public GameObject[] lights;

	void OnEnable()
	{
		StopAllCoroutines();

		StartCoroutine(AnimationRoutine());
		StartCoroutine(BlinkingRoutine());
		StartCoroutine(LightsRoutine());
	}

	IEnumerator AnimationRoutine()
	{
		// The starting rotation and y scale are captured once, so each loop and the end of each
		// wave return the arm to them.
		var initialArmRotation = armWithHat.localRotation.eulerAngles.z;
		var initialArmScale = armWithHat.localScale.y;

		while(true) {
			armIdle.SetActive(true);
			armWithHat.gameObject.SetActive(false);
			armWithHat.localRotation = Quaternion.Euler(0, 0, initialArmRotation);
			armWithHat.localScale = new Vector3(1, initialArmScale, 1);
			hat.SetActive(true);
			armHat.SetActive(false);
			openMouth.SetActive(false);

			// WaitForSecondsRealtime ignores time scale, so these pauses are in real seconds.
			yield return new WaitForSecondsRealtime(Random.Range(5f,7f));

			// The arm lifts to -10.6° in 0.03 s and takes the hat, swings to 77° over 0.6 s, holds
			// until 0.93 s, swings back over 0.4 s, and at 1.33 s returns the hat and snaps to its
			// start pose; the mouth is open from 0.08 s to 1.26 s.
			yield return TweenFactory.CityMapSequence()
			.InsertCallback(0.0f, () => armIdle.SetActive(false))
			.InsertCallback(0.0f, () => armWithHat.gameObject.SetActive(true))
			.Insert(0.0f, armWithHat.DOScaleY(1.1f, 0.03f))
			.Insert(0.0f, armWithHat.DOLocalRotate(new Vector3(0f,0f,-10.6f), 0.03f))
			.InsertCallback(0.03f, () => hat.SetActive(false))
			.InsertCallback(0.03f, () => armHat.SetActive(true))
			.Insert(0.03f, armWithHat.DOScaleY(1.0f, 0.6f))
			.Insert(0.03f, armWithHat.DOLocalRotate(new Vector3(0f,0f,77f), 0.6f))
			.InsertCallback(0.08f, () => openMouth.SetActive(true))
			.Insert(0.93f, armWithHat.DOScaleY(1.1f, 0.4f))
			.Insert(0.93f, armWithHat.DOLocalRotate(new Vector3(0f,0f,-10.6f), 0.4f))
			.InsertCallback(1.26f, () => openMouth.SetActive(false))
			.InsertCallback(1.33f, () => hat.SetActive(true))
			.InsertCallback(1.33f, () => armHat.SetActive(false))
			.Insert(1.33f, armWithHat.DOScaleY(initialArmScale, 0.03f))
			.Insert(1.33f, armWithHat.DOLocalRotate(new Vector3(0f,0f,initialArmRotation), 0.03f))
			.WaitForCompletion();
		}
	}

	IEnumerator BlinkingRoutine()
	{
		while(true) {
			closedEyes.SetActive(false);
			// The eyes stay open for 2 to 4 s and closed for 0.12 to 0.2 s per blink.
			yield return new WaitForSecondsRealtime(Random.Range(2.0f,4.0f));
			closedEyes.SetActive(true);
			yield return new WaitForSecondsRealtime(Random.Range(0.12f,0.2f));
		}
	}

	IEnumerator LightsRoutine()
	{
		// All lights start off; after that, one lit light at a time moves through the array in
		// order and wraps back to the first.
		foreach(var light in lights) {
			light.SetActive(false);
		}

		int activeLightIndex = 0;

		var waitInstruction = new ReusableWaitForSecondsRealtime (0.3f);
		while(true) {
			lights[activeLightIndex].SetActive(true);

			yield return waitInstruction;
		
			lights[activeLightIndex].SetActive(false);

			activeLightIndex++;
			if(activeLightIndex == lights.Length) {
				activeLightIndex = 0;
			}
		}
	}
}
}
