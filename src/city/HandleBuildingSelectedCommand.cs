/*
 * Routes a building tap to the select command for the building type the city model reports at that
 * node, and waits for that command to finish. Only factories receive the selection type; the other
 * commands get just the node. A breadcrumb is logged before the coroutine starts.
 */
using System.Collections;
using UnityEngine;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class HandleBuildingSelectedCommand : BaseAsyncCommand
    {
        [Inject] protected CityModel _cityModel;

        public Coroutine ExecuteAsync(NodePath nodePath, BuildingSelectionType selectionType)
        {
            SBDebug.AddBreadcrumb("HandleBuildingSelected " + nodePath);
            return StartCoroutine(Run(nodePath, selectionType));
        }

        IEnumerator Run(NodePath nodePath, BuildingSelectionType selectionType)
        {
            var type = _cityModel.GetBuildingType(nodePath);

            switch (type)
            {
                case BuildingType.Monument:
                    yield return _commandFactory.Get<SelectMonumentCommand>().ExecuteAsync(nodePath);
                    break;
                case BuildingType.Restaurant:
                    yield return _commandFactory.Get<SelectRestaurantCommand>().ExecuteAsync(nodePath);
                    break;
                case BuildingType.Roadblock:
                    yield return _commandFactory.Get<SelectRoadblockCommand>().ExecuteAsync(nodePath);
                    break;
                case BuildingType.Trader:
                    yield return _commandFactory.Get<SelectTraderCommand>().ExecuteAsync(nodePath);
                    break;
                case BuildingType.Factory:
                    // Factories need the selection type to tell a tap on the building from a tap
                    // on its upgrade button.
                    yield return _commandFactory.Get<SelectFactoryCommand>().ExecuteAsync(nodePath, selectionType);
                    break;
                default:
                    // Any building type without a case here throws a UnityException.
                    throw new UnityException($"Unsupported building type {type} selected!");
            }
        }
    }
}
