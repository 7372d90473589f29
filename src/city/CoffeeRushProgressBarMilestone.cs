/*
 * Marker on the coffee rush progress bar. It shows either the active or the inactive image, and a
 * localized count of required levels. The label is hidden when the count is zero or less.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.city {
  public class CoffeeRushProgressBarMilestone : MonoBehaviour {
    public Image activeMilestone;
    public Image inactiveMilestone;
    public TextMeshProUGUI label;

    public void Configure(bool isActive, int levelsRequired) {
      activeMilestone.gameObject.SetActive(isActive);
      inactiveMilestone.gameObject.SetActive(!isActive);
      label.gameObject.SetActive(levelsRequired > 0);
      label.text = L.FormatNumber(levelsRequired);
    }
  }
}
