/*
 * Shows a floating text label that rises from a start point while growing, then hides itself when
 * the tween ends.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.city {
public class BuildingInfoLabel : MonoBehaviour
{
	public TextMeshPro label;
	Vector3 _initialScale;
	static readonly Vector3 MOVE_OFFSET = Vector3.up * 0.6f;
	Sequence _runningSequence;

	void Awake()
	{
		_initialScale = transform.localScale;
	}

	public void Show(string text, float duration, Vector3 from)
	{
		// Killing the previous sequence keeps its hide callback from switching off a label that is
		// being shown again.
		if(_runningSequence != null) {
			_runningSequence.Kill();
		}
		label.text = text;
		transform.position = from;		
		transform.localScale = _initialScale * 0.3f;
		gameObject.SetActive(true);
		// The move lasts the full duration, while the scale-up from 30% ends after a quarter of
		// it; e.g. duration 2 gives 0.5 s of growth.
		_runningSequence = TweenFactory.CityMapSequence()
						   .Insert(0, transform.DOMove(from + MOVE_OFFSET, duration))
						   .Insert(0, transform.DOScale(_initialScale, duration / 4f))
						   .AppendCallback(() => gameObject.SetActive(false));
	}
}
}
