/*
 * Animates a clapperboard top with a looping DOTween sequence while the object is enabled,
 * stopping it on disable.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
  public class VideoAdClapper : MonoBehaviour
  {
    public Transform topClap;
    private Vector3 _topClapOriginalRotation;
    private Sequence _clappingSequence;

    private void Awake()
    {
      _topClapOriginalRotation = topClap.localRotation.eulerAngles;
    }

    private void OnEnable()
    {
      StartCoroutine(ClappingRoutine());
    }

    private void OnDisable()
    {
      _clappingSequence.Kill(true);
    }

    private IEnumerator ClappingRoutine()
    {
      // Each 2.5-second loop waits one second, then rotates topClap to zero and back twice in
      // 0.1-second steps, ending at 1.4 seconds, then idles. The empty callback at 2.5 only
      // stretches the loop length. With infinite loops, the awaited completion does not arrive
      // while the sequence runs.
      _clappingSequence = TweenFactory.UISequence().SetAutoKill().SetLoops(-1)
        .Insert(1.0f, topClap.DOLocalRotate(Vector3.zero, 0.1f).SetEase(Ease.InQuad))
        .Insert(1.1f, topClap.DOLocalRotate(_topClapOriginalRotation, 0.1f).SetEase(Ease.OutQuad))
        .Insert(1.2f, topClap.DOLocalRotate(Vector3.zero, 0.1f).SetEase(Ease.InQuad))
        .Insert(1.3f, topClap.DOLocalRotate(_topClapOriginalRotation, 0.1f).SetEase(Ease.OutQuad))
        .InsertCallback(2.5f, () => { });

      yield return _clappingSequence.WaitForCompletion();
    }
  }
}
