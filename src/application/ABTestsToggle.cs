/*
 * Builds one toggle per group from a template button, where each group list holds the key first
 * and the description second, then destroys the template. Any toggle change dispatches the key of
 * the first toggle that is on through GroupChangedSignal. SetActiveGroup finds toggles by object
 * name, so it only works after ConfigureWithABTest has run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Signals;

namespace  fenlevio.application
{
  public class ABTestsToggle : MonoBehaviour 
  {
    public Text titleLabel;
    public ABTestsGroupButton groupButtonPrefab;

    public Signal<string> GroupChangedSignal = new Signal<string>();

    private readonly List<Toggle> _toggles = new List<Toggle>();

    public void ConfigureWithABTest(string title, List<List<string>> groups)
    {
      titleLabel.text = title;

      foreach(var group in groups)
      {
        var groupButton = Instantiate(groupButtonPrefab);
        groupButton.transform.SetParent(groupButtonPrefab.transform.parent, false);
        groupButton.transform.localScale = Vector3.one;
        groupButton.titleLabel.text = group[0];
        groupButton.descriptionLabel.text = group[1];
        groupButton.gameObject.name = group[0]; // We set group key as object name.

        var toggle = groupButton.GetComponent<Toggle>();
        _toggles.Add(toggle);

        // All toggles share this handler, so it reports the first toggle that is on rather than
        // the one that changed, and it dispatches nothing while every toggle is off.
        toggle.onValueChanged.AddListener(_ => {
          var toggled = _toggles.Find(t => t.isOn);
          if (toggled == null) return;
          var newGroupKey = toggled.name;
          GroupChangedSignal.Dispatch(newGroupKey);
        });
      }

      // Remove prefab (it's used just to be instantiated and configured).
      Destroy(groupButtonPrefab.gameObject);
    }

    public void SetActiveGroup(string groupKey)
    {
      // Deactivate all, then activate only the needed one.
      foreach(var toggle in _toggles)
      {
        toggle.isOn = false;
      }

      var active = _toggles.Find(t => t.name == groupKey);
      active.isOn = true;
    }
  }
}
