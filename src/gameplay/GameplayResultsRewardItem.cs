/*
 * Shows one reward entry with a pop-in sequence of underlay, overlay and icon text, and a
 * displayed amount. SetInitialValue stores the base amount and shows it on the plain label. Each
 * Multiply call compounds the factor, swaps to the second label showing base times total factor,
 * and plays the glow particles.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
  public class GameplayResultsRewardItem : MonoBehaviour, IMultipliableItem
  {
    public Image               greenUnderlay;
    public UISparkleGlow       whiteOverlay;
    public CanvasGroup         iconWithText;
    [Space]
    public TextMeshProUGUI     label;
    public TextMeshProUGUI     doubleLabel;
    public ParticleSystem      doubledGlowParticle;

    private int _initialValue;
    /// <summary>
    /// Starts at 1 so that the first Multiply(2) shows twice the base amount.
    /// </summary>
    private int _currentMultiplicationFactor = 1;

    void Awake()
    {
      if(doubleLabel != null)
      { 
        doubleLabel.enabled = false;
      }
    }

    public Sequence CreateShowAnimation()
    {
      return TweenFactory
        .UISequence()
        .Insert(0, greenUnderlay.DOFade(0, 0.3f).From())
        .Insert(0, greenUnderlay.transform.DOScale(0.1f, 0.3f).From())
        .Insert(0, whiteOverlay.DOFade(0, 0.3f).From())
        .Insert(0, whiteOverlay.transform.DOScale(2, 0.3f).From())
        .Insert(0.2f, iconWithText.DOFade(0, 0.3f).From())
        .Insert(0.2f, iconWithText.transform.DOScale(2, 0.3f).From().SetEase(Ease.OutBack));
    }

    public void SetInitialValue(int value)
    {
      _initialValue  = value;
      label.enabled  = true;
      doubleLabel.enabled  = false;
      label.text = L.FormatNumber(_initialValue);
    }

    public void Multiply(int factor)
    {
      _currentMultiplicationFactor *= factor;
      label.enabled  = false;
      doubleLabel.enabled  = true;
      // With a base of 150 and two Multiply(2) calls, the factor becomes 4 and 600 is shown.
      doubleLabel.text = L.FormatNumber(_initialValue * _currentMultiplicationFactor);
      doubledGlowParticle.Play();
    }
  }
}
