/*
 * Runs a modal dialog in which a gift box wiggles until the player claims it, then plays an
 * opening animation that reveals the item's icon, rays and localized name. OnPostConstruct wires
 * the three buttons, hides every reveal element and starts the endless wiggle. Configure fills the
 * name and icon from an ItemClaimVO. Claiming kills the wiggle and swaps the claim button for the
 * show-me button. The dialog ends through the base Dismiss with Result.ShowMe or Result.Cancel,
 * either from the buttons or from the back button.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using fenlevio.foundation;

namespace fenlevio.city {
  public class CharacterCustomizationClaimItemDialogRoot : AnimatedModalSceneRoot<CharacterCustomizationClaimItemDialogRoot.Result> {
    #region IBSPROPS

    public Button closeButton;
    public Button claimButton;
    public Button showMeButton;
    public Image hatIconImage;
    public Image hatRays1;
    public Image hatRays2;
    public TextMeshProUGUI nameText;

    public Image shadowImage;
    public Image giftTop;
    public Image giftBottom;
    public Image giftRays1;
    public Image giftRays2;

    public ParticleSystem starsParticleSystem;

    #endregion

    /// <summary>
    /// Killed on claim so the endless shake no longer rotates the gift halves while the opening
    /// animation moves them.
    /// </summary>
    Sequence _giftWiggleLoopSequence;

    [Inject]
    protected CommandFactory _commandFactory;

    public override void OnPostConstruct() {
      base.OnPostConstruct();

      closeButton.AddClickListener(HandleCloseButton);
      claimButton.AddClickListener(HandleClaimButtonClicked);
      showMeButton.AddClickListener(HandleShowMeButtonClicked);

      // These stay hidden until the callback 0.2s into the claim sequence activates them.
      hatIconImage.gameObject.SetActive(false);
      hatRays1.gameObject.SetActive(false);
      hatRays2.gameObject.SetActive(false);
      nameText.gameObject.SetActive(false);

      showMeButton.gameObject.SetActive(false);
      claimButton.gameObject.SetActive(true);

      // Each loop lasts 1.7s: a 0.2s pause, then both halves shake up to 30 degrees around Z, with
      // the bottom stopping 0.3s before the top; SetLoops(-1) repeats this forever.
      _giftWiggleLoopSequence = foundation.TweenFactory.UISequence()
        .Insert(0.2f, giftTop.transform.DOShakeRotation(1.5f, new Vector3(0, 0, 30), 20, 90))
        .Insert(0.2f, giftBottom.transform.DOShakeRotation(1.2f, new Vector3(0, 0, 30), 20, 90))
        .SetLoops(-1)
      ;
    }

    /// <summary>
    /// Only sets content; it becomes visible when the claim sequence activates the elements.
    /// </summary>
    public void Configure(ItemClaimVO vo) {
      nameText.text = application.CharacterCustomizationLocalizationHelper.Localize(vo.id);
      hatIconImage.sprite = vo.icon;
    }

    void HandleClaimButtonClicked() {
      _giftWiggleLoopSequence.Kill(false);
      // Swapping the buttons here means the claim sequence can be started only once per dialog.
      showMeButton.gameObject.SetActive(true);
      claimButton.gameObject.SetActive(false);

      foundation.TweenFactory.UISequence()
        // First scale up the Box to 110%
        .Insert(0f, giftTop.transform.DOScale(1.1f, 0.1f))
        .Insert(0f, giftBottom.transform.DOScale(1.1f, 0.1f))

        // Then let the box jump up a bit with Z-Rotation
        .Insert(0.05f, giftTop.transform.DOLocalJump(new Vector3(200, 0, 0), 150, 1, 0.70f).SetRelative())
        .Insert(0.05f, giftTop.transform.DORotate(new Vector3(0, 0, 1080f), 1f, RotateMode.FastBeyond360))

        // New the gifts starts to open, let's display the stars in it!
        .InsertCallback(0.05f, () => {
          starsParticleSystem.Play(true);
        })

        // Slowly fade out the gift colored images
        .Insert(0.075f, giftTop.DOFade(0f, 0.4f))
        .Insert(0.075f, giftBottom.DOFade(0f, 0.4f))
        .Insert(0.075f, shadowImage.DOFade(0f, 0.4f))
        .Insert(0.075f, giftRays1.DOFade(0f, 0.4f))
        .Insert(0.075f, giftRays2.DOFade(0f, 0.4f))

        // Let the Itemicon Jump out of the box
        .Insert(0.2f, hatIconImage.transform.DOLocalMoveY(200, 0.15f).SetEase(Ease.OutSine))
        .Insert(0.35f, hatIconImage.transform.DOLocalMoveY(0, 0.35f).SetEase(Ease.OutBounce))

        // Also scale and fade in all Images
        .Insert(0.2f, hatIconImage.transform.DOScale(0.5f, 0.5f).From())
        .Insert(0.2f, hatIconImage.DOFade(0f, 0.2f).From())

        .Insert(0.2f, hatRays1.transform.DOScale(0.5f, 0.5f).From())
        .Insert(0.2f, hatRays1.DOFade(0f, 0.2f).From())
        
        .Insert(0.2f, hatRays2.transform.DOScale(0.5f, 0.5f).From())
        .Insert(0.2f, hatRays2.DOFade(0f, 0.2f).From())

        // Display the name after a bit of delay
        .Insert(0.2f, nameText.transform.DOScale(0.5f, 0.25f).From())
        .Insert(0.2f, DOTween.To(() => nameText.alpha, (a) => nameText.alpha = a, 0.5f, 0.25f).From().SetEase(Ease.OutQuad))

        // Display the Icon after the set delay
        .InsertCallback(0.2f, () => {
          hatIconImage.gameObject.SetActive(true);
          hatRays1.gameObject.SetActive(true);
          hatRays2.gameObject.SetActive(true);
          nameText.gameObject.SetActive(true);
        })
      ;
    }

    void HandleShowMeButtonClicked() {
      Dismiss(Result.ShowMe);
    }

    void HandleCloseButton() {
      Dismiss(Result.Cancel);
    }

    protected override bool HandleBackButton() {
      // Back dismisses only while the close button is active in the hierarchy; returning false
      // reports the back press as not handled.
      if(closeButton.gameObject.activeInHierarchy) {
        Dismiss(Result.Cancel);
        return true;
      }
      return false;
    }

    public struct ItemClaimVO {
      public string id;
      public Sprite icon;
    }

    public enum Result {
      Cancel,
      ShowMe
    };
  }
}
