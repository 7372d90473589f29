/*
 * Shows progress through a repeating daily reward cycle and animates the panel in. Configure
 * chooses between the collected and progress panels and sets the bar, and CreateOpenSequence then
 * animates from that configured state.
 */
using DG.Tweening;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
  public class DailyRewardJackpotPanel : MonoBehaviour
  {
    public GameObject collectedPanel;
    public GameObject progressPanel;
    public Image progressBar;
    public TextMeshProUGUI progressLabel;
    public CanvasGroup canvasGroup;

    public void Configure(int day, int totalConfigDayCount)
    {
      // The day wraps within the cycle: day 9 of a 7-day cycle gives 2, so the fill is 2/7. Day 7
      // gives 0 and shows the collected panel. A count of zero throws on the modulo.
      int displayDay = day % totalConfigDayCount;

      if (displayDay == 0)
      {
        collectedPanel.SetActive(true);
        progressPanel.SetActive(false);
      }
      else
      {
        collectedPanel.SetActive(false);
        progressPanel.SetActive(true);
        progressBar.fillAmount = (float) displayDay / totalConfigDayCount;
        progressLabel.text = L.Format(LocaKeys.DAILY_BONUS_day_progression, displayDay, totalConfigDayCount);
      }
    }
    
    public Tween CreateOpenSequence()
    {
      var sequence = TweenFactory.UISequence();
      sequence.Insert(0, canvasGroup.DOFade(0, 0.1f).From());
      sequence.Insert(0, canvasGroup.transform.DOLocalMoveY(-100, 0.1f).From());
      // The bar fills up to the configured amount from 0.2 below it, floored at 0, so Configure
      // must run first. A fill of 0.286 starts at 0.086.
      sequence.Insert(0.1f,
        progressBar.DOFillAmount(Mathf.Max(0, progressBar.fillAmount - 0.2f), 0.3f).From());
      return sequence;
    }
  }
}
