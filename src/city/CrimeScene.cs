/*
 * Switches a single renderer between locked, normal and ready sprites by state; it keeps no state
 * of its own.
 */
using UnityEngine;
using fenlevio.foundation;
using DG.Tweening;
using fenlevio.application;

namespace fenlevio.city {
public class CrimeScene : MonoBehaviour
{
	public Sprite lockedSprite;
	public Sprite normalSprite;
	public Sprite readySprite;
	public SpriteRenderer crimeSceneRenderer;

	/// <summary>
	/// Unknown state values leave the sprite as it is and only log an error.
	/// </summary>
	public void Setup(State state)
	{
		switch(state) {
		case State.Locked:
			crimeSceneRenderer.sprite = lockedSprite;
			break;
		case State.Normal:
			crimeSceneRenderer.sprite = normalSprite;
			break;
		case State.Ready:
			crimeSceneRenderer.sprite = readySprite;
			break;
		default:
			SBDebug.LogError("Unexpected crime scene state: " + state);
			break;
		}
	}

	public enum State {
		Locked,
		Normal,
		Ready
	}
}
}
