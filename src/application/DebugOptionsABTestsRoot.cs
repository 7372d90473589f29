using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

// Config 
using Alsanor.Services.ConfigServiceV2;

// Localization


namespace fenlevio.application
{
  public class DebugOptionsABTestsRoot : ModalSceneRoot 
  {
  	public Button dismissButton;
    public InputField abTestGroupsInputField;
    public RectTransform content;
    public ABTestsToggle togglePrefab;

    [Inject]
    protected ConfigService _configService;

    private Dictionary<int, ABTestsToggle> _toggles = new Dictionary<int, ABTestsToggle>();

    private string _modifiedABGroups = string.Empty;

    void Start() 
    {
      togglePrefab.gameObject.SetActive(false);

      #if SPIRIT_BUBBLES_CI
      CI_Setup();
      #endif
    }

    [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
    void CI_Setup()
    {
      dismissButton.onClick.AddListener(HandleDismissButtonPressed);

      // Create the list of toggles.
      var abTests = new List<AbTestConfig.AbTest>();

      for (var i = 0; i < abTests.Count; i++)
      {
        var abTest = abTests[i];
        var toggle = Instantiate(togglePrefab);
        toggle.transform.SetParent(content, false);
        toggle.transform.localScale = Vector3.one;

        var groups = abTest.groups.Select(t => new List<string>() { t.key, t.name }).ToList();

        // Insert fake/special group.
        groups.Insert(0, new List<string>() { "0", "0" });

        toggle.ConfigureWithABTest(abTest.name, groups);
        toggle.GroupChangedSignal.AddListener(groupKey => 
        {
          ChangeGroup(abTest.position, groupKey);  
        });
        _toggles[abTest.position] = toggle;
      }

      // We use the popup to set group when finished writing.
      abTestGroupsInputField.onEndEdit.AddListener(s => {
        if (s != _modifiedABGroups)
        {
          _modifiedABGroups = s;
          Refresh(); 
        }
      });

      Refresh();
    }

    void Refresh()
    {
      abTestGroupsInputField.text = _modifiedABGroups;
      if (string.IsNullOrEmpty(_modifiedABGroups))
      {
        return;
      }

      for (int position = 0; position < _modifiedABGroups.Length; position++)
      {
        if (_toggles.ContainsKey(position))
        {
          var groupKey = _modifiedABGroups.Substring(position, 1);
          _toggles[position].SetActiveGroup(groupKey);
        }
      }
    }

    void ChangeGroup(int position, string groupKey)
    {
      if (string.IsNullOrEmpty(_modifiedABGroups))
      {
        return;
      }

      var abGroups = new System.Text.StringBuilder(_modifiedABGroups);
      abGroups.Remove(position, 1);
      abGroups.Insert(position, groupKey);

      _modifiedABGroups = abGroups.ToString();
      abTestGroupsInputField.text = _modifiedABGroups;
    }

    void HandleDismissButtonPressed()
    {
      string currentABGroups = string.Empty;
      if (_modifiedABGroups != currentABGroups)
      {
        ApplicationController.Reset();
      }
      else
      {
        Dismiss();
      }
    }
  }
}
