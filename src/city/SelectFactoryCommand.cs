/*
 * Handles a tap on a factory node. If the factory is built, a tap on the building collects its
 * resources and a tap on the upgrade button opens the upgrade dialog. If it is unbuilt, the build
 * dialog opens with the optional mission id. Each path plays its sound first, and missions are
 * updated once the chosen path finishes. Collection freezes the resource bar labels while
 * CollectFactoryResourcesCommand runs. If anything was collected, input is locked while the map
 * updates and the bar counts up from the factory's screen position, and then a plus label appears
 * for the factory's own resource type.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class SelectFactoryCommand : BaseAsyncCommand
    {
        [Inject] protected CityModel _cityModel;
        [Inject] protected ICityEngine _cityEngine;
        [Inject] protected IBlockInputEngine _blockInputEngine;
        [Inject] protected AuxEnginesHolder _auxScenesHolder;

        public Coroutine ExecuteAsync(NodePath nodePath, BuildingSelectionType selectionType, string missionId = null)
        {
            return StartCoroutine(Run(nodePath, selectionType, missionId));
        }

        IEnumerator Run(NodePath nodePath, BuildingSelectionType selectionType, string missionId)
        {
            if (_cityModel.IsBuildingBuilt(nodePath))
            {
                switch (selectionType)
                {
                    case BuildingSelectionType.Building:
                        _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.SMALL_BUTTON_CLICK);
                        yield return _coroutineRunner.StartRoutine(CollectResources(nodePath));
                        break;
                    case BuildingSelectionType.UpgradeButton:
                        _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.City.FACTORY_SELECTED);
                        yield return _coroutineRunner.StartRoutine(ShowUpgradeDialog(nodePath));
                        break;
                    default:
                        // An unknown selection type throws before UpdateMissionsCommand runs.
                        throw new UnityException($"Unknown selection type: {selectionType}");
                }
            }
            else
            {
                _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.City.FACTORY_SELECTED);
                yield return _coroutineRunner.StartRoutine(ShowUnbuiltDialog(nodePath, missionId));
            }

            _commandFactory.Get<UpdateMissionsCommand>().Execute();
        }

        IEnumerator CollectResources(NodePath nodePath)
        {
            _commandFactory.Get<FreezeResourceBarLabelsCommand>().Execute();

            var collectResourcesCommand = _commandFactory.Get<CollectFactoryResourcesCommand>();
            yield return collectResourcesCommand.ExecuteAsync(nodePath);
            // Read only after the command's coroutine has finished, so it holds the result of this
            // collection.
            ResourceCollection collectedResources = collectResourcesCommand.netResources;

            if (!collectedResources.IsEmpty())
            {
                // The lock covers the map update, the count-up and the label, and is released only
                // after all three.
                var blockToken = _blockInputEngine.LockInput("CollectResources");
                _commandFactory.Get<UpdateCityMapCommand>().Execute();

                var factoryRect = _cityEngine.ScreenRectOfBuildingNode(nodePath);
                yield return _auxScenesHolder.resourceBarEngine.CountUpFactoryResources(collectedResources, factoryRect.center);

                var factoryResourceType = _cityModel.GetFactoryResourceType(nodePath);
                // The label shows only the factory's own resource type. Example: collecting 5 of
                // that type plus 2 of another counts both up in the bar, but the label shows only
                // the 5.
                var collectedAmount = collectedResources.GetAmountOfType(factoryResourceType);

                var plusString = L.Format(LocaKeys.GENERAL_plus_label, collectedAmount);
                _cityEngine.ShowInfoLabel(plusString, 1f, nodePath);

                _blockInputEngine.UnlockInput(blockToken);
            }
            else
            {
                // An empty collection shows the tap-empty label and takes no input lock.
                _cityEngine.ShowInfoLabel(L.Format(LocaKeys.CITY_factory_tap_empty_label), 1f, nodePath);
            }

            // Runs on both branches, so the labels stay frozen only for the collection itself.
            _commandFactory.Get<UnfreezeResourceBarLabelsCommand>().Execute();
        }

        IEnumerator ShowUpgradeDialog(NodePath nodePath)
        {
            // The upgrade dialog gets no mission id; only the unbuilt path forwards one.
            yield return _commandFactory.Get<ShowBuildDialogCommand<UpgradeFactoryDialogRoot>>().ExecuteAsync(nodePath, null);
        }

        IEnumerator ShowUnbuiltDialog(NodePath nodePath, string missionId)
        {
            yield return _commandFactory.Get<ShowBuildDialogCommand<BuildFactoryDialogRoot>>().ExecuteAsync(nodePath, missionId);
        }
    }
}
