/*
 * Shows a jackpot meter of fill elements and a box whose effects grow with the level.
 * SetJackpotLevel sets the meter at once. AnimateToJackpotLevel shows the previous level, animates
 * the newest element, shakes the box after a second and applies the new level's effects. Both use
 * SetEffectsForLevel, which owns the one looping box pulse. OpenBoxALittle and CloseBox move the
 * lid between openBoxTop's pose and the pose saved in Start.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using fenlevio.application;

namespace fenlevio.city {
  public class AdWheelDialogJackpotPanel : MonoBehaviour {

    public List<AdWheelDialogJackpotElementBehaviour> fillElementList;
    public Transform box;
    public UnityEngine.UI.Image boxTop;
    public UnityEngine.UI.Image rays1;
    public UnityEngine.UI.Image rays2;
    public ParticleSystem glowParticleSystem;
    public ParticleSystem glowDustParticleSystem;
    public Transform openBoxTop;


    /// <summary>
    /// Set in Start; CloseBox moves the lid back to this y, so it depends on Start having run.
    /// </summary>
    Vector2 _boxTopOriginalPosition;
    DG.Tweening.Sequence _boxScaleAnimation;

    protected void Start() {
      _boxTopOriginalPosition = boxTop.transform.localPosition;
    }

    public void SetJackpotLevel(int level) {
      level = Mathf.Clamp(level, 0, 5);
      for (int i = 0; i < fillElementList.Count; i++) {
        var jackpotElement = fillElementList[i];
        // Elements with an index below the level are filled, so level 3 fills elements 0, 1 and 2
        // and empties the rest.
        jackpotElement.SetFilled(i < level);
      }
      SetEffectsForLevel(level);
    }

    public void AnimateToJackpotLevel(int level) {
      AudioEngine.Instance.PlaySFX(Sounds.AdWheel.JACKPOT_FILL_SEGMENT, false, 0, 1f, 1f, false);
      // Clamped to 1..5 so level - 1 is a valid index; level 4 shows three filled elements, then
      // animates element 3.
      level = Mathf.Clamp(level, 1, 5);
      SetJackpotLevel(level - 1);
      fillElementList[level - 1].PlayFillAnimation();

      fenlevio.foundation.TweenFactory.UISequence().Append(
        box.transform.DOShakeRotation(1.0f, 10.0f, 10, 90, true).SetDelay(1.0f).OnStart(() => {
          AudioEngine.Instance.PlaySFX(Sounds.AdWheel.JACKPOT_FILL_SEGMENT_COMPLETE, false, 0, 1f, 1f, false);
        }));
      SetEffectsForLevel(level);
    }

    public void OpenBoxALittle() {
      boxTop.DOKill(true);
      fenlevio.foundation.TweenFactory.UISequence().
        Join(
          boxTop.transform.DOLocalMoveY(
            openBoxTop.localPosition.y, 0.1f, false
        )).Join(
          boxTop.transform.DOLocalRotate(
            openBoxTop.localRotation.eulerAngles, 0.1f
       ));
    }

    public void CloseBox() {
      boxTop.DOKill(true);
      fenlevio.foundation.TweenFactory.UISequence().
        Join(
          boxTop.transform.DOLocalMoveY(
            _boxTopOriginalPosition.y, 0.1f, false
        )).Join(
          boxTop.transform.DOLocalRotate(
            new Vector3(0,0,0), 0.1f, RotateMode.Fast
       ));
    }
    
    void SetEffectsForLevel(int level) {
      fenlevio.foundation.TweenFactory.UISequence().
        Join(
          rays1.DOFade(
            level < 5 ? 0.0f : 0.25f, 1.0f
        )).Join(
          rays2.DOFade(
           level < 5 ? 0.0f : 0.25f, 1.0f
       ));
      glowParticleSystem.gameObject.SetActive(level >= 4);
      glowDustParticleSystem.gameObject.SetActive(level >= 5);
      // Only one pulse loop runs at a time: the old loop is killed and completed first, and below
      // level 4 no new loop starts.
      if (_boxScaleAnimation != null) {
        _boxScaleAnimation.Kill(true);
      }
      if (level >= 4) {
        // Level 4 scales up over 1s and back over 1s, and level 5 twice as fast; SetLoops(-1)
        // repeats it forever.
        float boxAnimationDuration = level < 5 ? 1f : 0.5f;
        box.transform.localScale = Vector3.one;
        _boxScaleAnimation = fenlevio.foundation.TweenFactory.UISequence()
          .Append(box.DOScale(1.05f, boxAnimationDuration).SetEase(DG.Tweening.Ease.InOutSine))
          .Append(box.DOScale(1.00f, boxAnimationDuration).SetEase(DG.Tweening.Ease.InOutSine)).
          SetLoops(-1);
      }
    }
  }
}
