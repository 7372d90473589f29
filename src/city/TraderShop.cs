/*
 * Switches a trader shop between closed, opened and completed visuals; once built, it shrinks its
 * decorations and turns off its lights.
 */
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.city {
public class TraderShop : MonoBehaviour
{
	public SpriteRenderer openRenderer;
	public SpriteRenderer completedRenderer;
	public GameObject closed;
	public GameObject opened;
	public GameObject completed;
	[Header("Hiding on built")]
	public Transform rabbit;
	public Transform loudSpeaker;
	public GameObject lights;
	
	public enum TraderShopState { Closed, Opened, Completed };

	public void SetState(TraderShopState state)
	{
		// Each state object is active only when it matches the given state.
		closed.SetActive(state == TraderShopState.Closed);
		opened.SetActive(state == TraderShopState.Opened);
		completed.SetActive(state == TraderShopState.Completed);
	}

	public void HideOnBuilt()
	{
		// The sequence is neither kept nor awaited; both shrinks run together over 0.2 s, while
		// the lights go off at once.
		TweenFactory.CityMapSequence()
			.Join(rabbit.DOScale(0f, 0.2f))
			.Join(loudSpeaker.DOScale(0f, 0.2f));
		lights.SetActive(false);
	}
}
}
