/*
 * Swaps the text of a name label with a short slide-and-fade animation whenever the item being
 * shown changes. Awake records the container's authored x position, and the slide returns to that
 * position. Configure slides the container 400 units to the right while fading it out over 0.15s.
 * At the midpoint it swaps the localized name and lock mark, then slides the container back and
 * fades it in over another 0.15s.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

namespace fenlevio.city {
  public class AnimatedCustomizationNameLabel : MonoBehaviour {
    #region IBSPROPS

    public CanvasGroup nameContainer;
    public TextMeshProUGUI nameTextMesh;
    public GameObject lockMark;

    #endregion

    Sequence _nameSlideSequence;
    float _originalNameContainerXPosition;
    string _currentItemId;

    protected void Awake() {
      _originalNameContainerXPosition = nameContainer.transform.localPosition.x;
    }

    public void Configure(string itemId, bool isLockActive) {
      // A repeat call with the same non-empty id is ignored, even if isLockActive differs; a null
      // or empty current id always restarts the animation.
      if(string.IsNullOrEmpty(_currentItemId) || _currentItemId != itemId) {
        _currentItemId = itemId;

        if(_nameSlideSequence != null) {
          // Kill(false) stops without jumping to the end, so the new sequence starts from whatever
          // position and alpha the interrupted one reached.
          _nameSlideSequence.Kill(false);
        }

        _nameSlideSequence = fenlevio.foundation.TweenFactory.UISequence()
          .SetAutoKill(true)
          .Insert(0f, nameContainer.transform.DOLocalMoveX(400f, 0.15f).SetEase(Ease.InQuad))
          .Insert(0f, nameContainer.DOFade(0f, 0.15f).SetEase(Ease.InQuad))
          .InsertCallback(0.15f, () => UpdateNameContainerToCurrentItem(itemId, isLockActive))
          .Insert(0.15f, nameContainer.transform.DOLocalMoveX(_originalNameContainerXPosition, 0.15f).SetEase(Ease.OutQuad))
          .Insert(0.15f, nameContainer.DOFade(1f, 0.15f).SetEase(Ease.OutQuad))
        ;
      }
    }

    void UpdateNameContainerToCurrentItem(string itemId, bool isLockActive) {
      var shouldBeActive = !string.IsNullOrEmpty(itemId);

      // Both are hidden first, so a null or empty id leaves the label blank.
      nameTextMesh.gameObject.SetActive(false);
      lockMark.SetActive(false);

      if(shouldBeActive) {
        nameTextMesh.gameObject.SetActive(true);
        lockMark.SetActive(isLockActive);
        nameTextMesh.text = application.CharacterCustomizationLocalizationHelper.Localize(itemId);
      }
    }
  }
}
