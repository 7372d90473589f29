/*
 * Opens the quest progress dialog and carries out the navigation the user picked in it. Before
 * opening, it replaces unplayable waiting quests and updates the rewards of active quests, so the
 * progress read afterwards reflects both. After the modal closes, its UserAction decides the
 * follow-up. The options are focusing and opening a level, signalling the world button, focusing a
 * building and selecting it, or opening the wheel. Nothing happens when there are no quests.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    using System.Collections;

    public class ShowQuestDialogCommand : AsyncCommand
    {
        [Inject]
        protected UserDataModel _userDataModel { get; set; }

        [Inject]
        protected ConfigService _configService { get; set; }

        [Inject]
        protected CitySignals _citySignals { get; set; }

        [Inject]
        protected CityModel _cityModel { get; set; }

        [Inject]
        protected IQuestCityQueries _questCityQueries { get; set; }

        protected override IEnumerator Run() {
            if (_questCityQueries.HasQuests()) {
                // These two updates run before the progress is read and the dialog is configured,
                // so the dialog receives the updated quests.
                _commandFactory.Get<ReplaceNotPlayableQuestsInCooldownCommand>().Execute();
                _commandFactory.Get<UpdateAvailableRewardsInActiveQuestsCommand>().Execute();

                var progress = _userDataModel.GetProgress();
                var questProgress = progress.GetQuestProgress();

                _commandFactory.Get<TrackQuestActionCommand>().Execute(TrackQuestActionCommand.Action.OpenQuests);

                var questConfig = _configService.GetConfig<QuestConfig>();
                var showModalDialogCommand = _commandFactory.Get<ShowModalDialogCommand<QuestProgressDialogRoot, QuestProgressDialogRoot.Result>>();
                yield return showModalDialogCommand.ExecuteAsync(root => root.Configure(questProgress, questConfig));

                // UserAction is read only after the awaited dialog has closed. A result type not
                // matched below ends the command with no further action.
                var result = showModalDialogCommand.UserAction;
                if (result.resultType == QuestProgressDialogRoot.ResultType.Level)
                {
                    // The level node is focused first, and the recommended level opens only after
                    // that focus step completes.
                    NodePath nodePath = result.showMeNodePath;
                    yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(nodePath);
                    yield return _commandFactory.Get<OpenRecommendedLevelCommand>().ExecuteAsync(nodePath);
                }
                else if (result.resultType == QuestProgressDialogRoot.ResultType.Worldhub)
                {
                    _citySignals.fromUI.worldButtonPressedSignal.Dispatch();
                }
                else if (result.resultType == QuestProgressDialogRoot.ResultType.BlockerNode)
                {
                    NodePath nodePath = result.showMeNodePath;
                    yield return _commandFactory.Get<FocusOnBuildingNodeCommand>().ExecuteAsync(nodePath);
                    // The building type is looked up after focusing. Only monuments and roadblocks
                    // get a selection step; other building types are only focused.
                    BuildingType buildingType = _cityModel.GetBuildingType(nodePath);
                    if (buildingType == BuildingType.Monument)
                    {
                        yield return _commandFactory.Get<SelectMonumentCommand>().ExecuteAsync(nodePath);
                    }
                    else if (buildingType == BuildingType.Roadblock)
                    {
                        yield return _commandFactory.Get<SelectRoadblockCommand>().ExecuteAsync(nodePath);
                    }
                }
                else if (result.resultType == QuestProgressDialogRoot.ResultType.Trader)
                {
                    NodePath nodePath = result.showMeNodePath;
                    yield return _commandFactory.Get<FocusOnBuildingNodeCommand>().ExecuteAsync(nodePath);
                    yield return _commandFactory.Get<SelectTraderCommand>().ExecuteAsync(nodePath);
                }
                else if (result.resultType == QuestProgressDialogRoot.ResultType.Factory)
                {
                    NodePath nodePath = result.showMeNodePath;
                    yield return _commandFactory.Get<FocusOnBuildingNodeCommand>().ExecuteAsync(nodePath);
                    // Factories are selected with the upgrade-button selection type.
                    yield return _commandFactory.Get<SelectFactoryCommand>().ExecuteAsync(nodePath, BuildingSelectionType.UpgradeButton);
                }
                else if (result.resultType == QuestProgressDialogRoot.ResultType.Wheel)
                {
                    // The wheel needs no node path and opens with WheelType.None.
                    yield return _commandFactory.Get<OpenWheelDialogRootCommand>().ExecuteAsync(WheelDialogRoot.WheelType.None);
                }
            }
        }
    }
}
