/*
 * Edits the debug timed-event options kept by DebugOptions and pushes each change to the timed
 * events service. OnPostConstruct fills the controls from the stored options and only then adds
 * the listeners. Each handler reads the stored options, changes one field, writes them back and
 * calls RefreshFromConfigs. The dropdown handlers also call UpdateDropDowns first, which rebuilds
 * all three lists and writes the selection they end up showing into the options it is given. The
 * two reset buttons only change progress through UserDataModel and leave the options alone.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class DebugOptionsTimedEventsRoot : ModalSceneRoot
    {
        public Button dismissButton;
        public Dropdown typeDropdown;
        public Dropdown themeDropdown;
        public Dropdown survivalStageDropdown;
        public Toggle enabledToggle;
        public Toggle startedToggle;
        public Button resetProgressButton;
        public Button resetAllProgressButton;

        [Inject] protected CommandFactory _commandFactory;
        [Inject] protected ITimedEventsService _timedEventsService;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected IDateTimeService _dateTimeService;
        [Inject] protected ContentService _contentService;

        public override void OnPostConstruct()
        {
            DebugTimedEventOptions options = DebugOptions.GetDebugTimedEventOptions();

            // The toggles are set before their listeners are added at the end of this method, so
            // this does not run the toggle handlers.
            enabledToggle.isOn = options.isEnabled;
            startedToggle.isOn = options.isStarted;

            UpdateDropDowns(options);
            DebugOptions.SetDebugTimedEventOptions(options);
            _timedEventsService.RefreshFromConfigs();

            dismissButton.onClick.AddListener(Dismiss);
            typeDropdown.onValueChanged.AddListener(HandleTypeDropdownValueChanged);
            themeDropdown.onValueChanged.AddListener(HandleThemeDropdownValueChanged);
            survivalStageDropdown.onValueChanged.AddListener(HandleSurvivalStageDropdownValueChanged);
            enabledToggle.onValueChanged.AddListener(HandleEnabledToggleValueChanged);
            startedToggle.onValueChanged.AddListener(HandleStartedToggleValueChanged);
            resetProgressButton.AddClickListener(HandleResetButton);
            resetAllProgressButton.AddClickListener(HandleResetAllButton);
        }

        /// <summary>
        /// The steps run in this order because the theme list depends on the resolved event type.
        /// SetValueWithoutNotify keeps the onValueChanged handlers, which call back into this
        /// method, from firing.
        /// </summary>
        private void UpdateDropDowns(DebugTimedEventOptions debugEvent)
        {
            typeDropdown.ClearOptions();
            typeDropdown.AddOptions(_contentService.ListTimedEventTypes().ConvertAll(t => t.ToString()));
            // If the stored type is not in the listed types, the index is -1 and the dropdown
            // keeps whatever entry it already shows.
            int typeIndex = typeDropdown.options.FindIndex(o => o.text == debugEvent.timedEventType.ToString());
            if (typeIndex >= 0)
                typeDropdown.SetValueWithoutNotify(typeIndex);
            // The type is re-read from the shown caption, so a stored type that matched nothing is
            // replaced by the shown one.
            EnumUtils.TryParseEnum(typeDropdown.captionText.text, out debugEvent.timedEventType);

            themeDropdown.ClearOptions();
            themeDropdown.AddOptions(_contentService.ListTimedEventThemes(debugEvent.timedEventType));
            int themeIndex = themeDropdown.options.FindIndex(o => o.text == debugEvent.contentId);
            if (themeIndex >= 0)
                themeDropdown.SetValueWithoutNotify(themeIndex);
            // When no listed theme matches the stored contentId, the shown caption becomes the new
            // contentId.
            debugEvent.contentId = themeDropdown.captionText.text;

            survivalStageDropdown.ClearOptions();
            survivalStageDropdown.AddOptions(EnumUtils.GetValues<TimedEventConstants.SurvivalStage>().ConvertAll(s => s.ToString()));
            int survivalStageIndex = survivalStageDropdown.options.FindIndex(o => o.text == debugEvent.survivalStage.ToString());
            if (survivalStageIndex >= 0)
                survivalStageDropdown.SetValueWithoutNotify(survivalStageIndex);
            EnumUtils.TryParseEnum(survivalStageDropdown.captionText.text, out debugEvent.survivalStage);
            // The stage only applies to Survival events, so the stage dropdown is hidden for any
            // other type.
            survivalStageDropdown.gameObject.SetActive(debugEvent.timedEventType == TimedEventConstants.Type.Survival);
        }

        private void HandleTypeDropdownValueChanged(int index)
        {
            DebugTimedEventOptions options = DebugOptions.GetDebugTimedEventOptions();
            EnumUtils.TryParseEnum(typeDropdown.options[index].text, out options.timedEventType);

            UpdateDropDowns(options);
            DebugOptions.SetDebugTimedEventOptions(options);
            _timedEventsService.RefreshFromConfigs();
        }

        private void HandleThemeDropdownValueChanged(int index)
        {
            DebugTimedEventOptions options = DebugOptions.GetDebugTimedEventOptions();
            // Reads the caption, which already shows the new choice, rather than looking up the
            // index.
            options.contentId = themeDropdown.captionText.text;

            UpdateDropDowns(options);
            DebugOptions.SetDebugTimedEventOptions(options);
            _timedEventsService.RefreshFromConfigs();
        }

        private void HandleSurvivalStageDropdownValueChanged(int index)
        {
            DebugTimedEventOptions options = DebugOptions.GetDebugTimedEventOptions();
            EnumUtils.TryParseEnum(survivalStageDropdown.options[index].text, out options.survivalStage);

            UpdateDropDowns(options);
            DebugOptions.SetDebugTimedEventOptions(options);
            _timedEventsService.RefreshFromConfigs();
        }

        private void HandleStartedToggleValueChanged(bool value)
        {
            // The toggles do not change any list, so the dropdowns are not rebuilt here.
            DebugTimedEventOptions options = DebugOptions.GetDebugTimedEventOptions();
            options.isStarted = value;
            DebugOptions.SetDebugTimedEventOptions(options);
            _timedEventsService.RefreshFromConfigs();
        }

        private void HandleEnabledToggleValueChanged(bool value)
        {
            DebugTimedEventOptions options = DebugOptions.GetDebugTimedEventOptions();
            options.isEnabled = value;
            DebugOptions.SetDebugTimedEventOptions(options);
            _timedEventsService.RefreshFromConfigs();
        }

        private void HandleResetButton()
        {
            // Resets progress only for the fixed debug event id.
            _userDataModel.ModifyProgress(new ResetTimedEventProgressTransaction("CI_DebugTimedEvent"));
        }

        private void HandleResetAllButton()
        {
            // Resets progress for every event the service returns, one transaction per event.
            List<TimedEvent> timedEvents = _timedEventsService.GetAllEvents();
            foreach (TimedEvent timedEvent in timedEvents)
            {
                _userDataModel.ModifyProgress(new ResetTimedEventProgressTransaction(timedEvent.id));
            }
        }
    }
}
