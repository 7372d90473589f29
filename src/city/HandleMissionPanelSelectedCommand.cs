/*
 * Reacts to a tap on a mission panel: it resets the map highlight, records a "tap_mission"
 * tracking event, runs the action tied to the mission type, and then highlights the mission's
 * target node. Run is a coroutine that waits on the highlight reset, on the quest dialog and on
 * the final highlight; every other action is started without waiting. ShouldCloseMissionsPanel
 * reports whether no node could be highlighted, and it is only settled once the coroutine returned
 * by ExecuteAsync has finished.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class HandleMissionPanelSelectedCommand : BaseAsyncCommand
    {
        [Inject]
        protected fenlevio.application.ApplicationSignals _applicationSignals;
        [Inject]
        protected ISocialIdentityService _socialIdentityService;
        [Inject]
        protected fenlevio.application.ITimedEventsService _timedEventsService;

        /// <summary>
        /// Becomes true only at the very end of Run, when the highlight info is not valid; nothing
        /// in this class sets it back to false.
        /// </summary>
        public bool ShouldCloseMissionsPanel { get; private set; }

        /// <summary>
        /// Returns the started coroutine, so yielding on it waits until the final highlight step of
        /// Run is done.
        /// </summary>
        public Coroutine ExecuteAsync(Mission mission, int subsequentTapIndex, fenlevio.application.IHighlightPanel highlightPanel)
        {
            return StartCoroutine(Run(mission, subsequentTapIndex, highlightPanel));
        }

        IEnumerator Run(Mission mission, int subsequentTapIndex, fenlevio.application.IHighlightPanel highlightPanel)
        {
            SBDebug.AddBreadcrumb("Mission panel selected " + mission.type + " " + subsequentTapIndex);
            // The reset to HighlightType.None is awaited before tracking, the mission action and
            // the new highlight run.
            yield return _commandFactory
                .Get<HighlightMissionNodeCommand>()
                .ExecuteAsync(HighlightMissionNodeCommand.HighlightType.None, highlightPanel);

            // Computed once and used twice: as part of the tracking data and, after the action, to
            // choose between highlighting a node and marking the panel for closing.
            MissionHighlightInfo higlightInfo = MissionHighlightHelper.GetHighlightInfo(mission, subsequentTapIndex);
            var data = new TrackMissionsCommand.Data
            {
                mission = mission,
                highlightInfo = higlightInfo
            };
            _commandFactory.Get<TrackMissionsCommand>().Execute("tap_mission", data);

            switch (mission.type)
            {
                case Mission.Type.BeatNextLevel:
                case Mission.Type.BeatALevel:
                case Mission.Type.Trade:
                case Mission.Type.BuildFactory:
                case Mission.Type.UpgradeFactory:
                case Mission.Type.BuildRestaurant:
                case Mission.Type.BuildMonument:
                case Mission.Type.BuildRoadblock:
                case Mission.Type.CollectFromFactories:
                case Mission.Type.DailyChallenge:
                case Mission.Type.CoffeeRushReachMonument:
                case Mission.Type.CoffeeRushUpgradeToTier2:
                case Mission.Type.CoffeeRushUpgradeToTier3:
                    // Nothing to do here, we just need to highlight the destination node
                    break;
                // The same target city is first marked for download and then passed to the world
                // hub load with a guide-to-city start.
                case Mission.Type.GoToCity:
                    _commandFactory.Get<fenlevio.application.MarkCityIndexForDownloadCommand>().Execute(mission.target.city);
                    _applicationSignals.loadWorldHubSignal.Dispatch(new fenlevio.application.WorldHubStartParameter(fenlevio.application.WorldHubStartParameter.Type.GuideToCity, mission.target.city));
                    break;
                case Mission.Type.SpinAdWheel:
                    // The wheel dialog is opened without waiting, so the highlight step below runs
                    // right away; the quest dialog is the only action that Run awaits.
                    _commandFactory.Get<OpenWheelDialogRootCommand>().ExecuteAsync(WheelDialogRoot.WheelType.AdWheel);
                    break;
                case Mission.Type.SocialIdentityLogin:
                    _socialIdentityService.Login();
                    break;
                case Mission.Type.TimedEvent:
                    ShowEvent(mission.timedEvent);
                    break;
                case Mission.Type.Quest:
                    yield return _commandFactory.Get<ShowQuestDialogCommand>().ExecuteAsync();
                    break;
                // Unknown types only log an error; Run still goes on to the highlight step.
                default:
                    SBDebug.LogError("Unsupported mission type to select panel", mission.type.ToString());
                    break;
            }

            if (higlightInfo.IsValid())
            {
                yield return _commandFactory.Get<HighlightMissionNodeCommand>()
                    .ExecuteAsync(higlightInfo.highlightType, highlightPanel, higlightInfo.focusPath);
            }
            else
            {
                ShouldCloseMissionsPanel = true;
            }
        }

        /// <summary>
        /// A null timed event logs an error and refreshes missions through UpdateMissionsCommand
        /// instead of opening the overview; the overview command is started without being awaited.
        /// </summary>
        void ShowEvent(fenlevio.application.TimedEvent timedEvent)
        {
            if (timedEvent != null)
            {
                _commandFactory.Get<fenlevio.application.ShowTimedEventOverviewCommand>()
                    .ExecuteAsync(timedEvent, false);
            }
            else
            {
                SBDebug.LogError("Timed event mission was configured with a null event");
                _commandFactory.Get<UpdateMissionsCommand>().Execute();
            }
        }
    }
}
