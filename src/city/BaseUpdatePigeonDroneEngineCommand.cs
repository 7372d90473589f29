/*
 * Gathers the bounds of every level node in the next hood, in the order the city model returns
 * them. Subclasses then decide how the list is handed to the pigeon drone engine.
 */
using UnityEngine;
using fenlevio.foundation;
using System.Collections.Generic;

namespace fenlevio.city
{
    public abstract class BaseUpdatePigeonDroneEngineCommand : BaseCommand
    {
        [Inject] protected ICityEngine _cityEngine;
        [Inject] protected CityModel _cityModel;
        [Inject] protected IPigeonDroneEngine _pigeonDroneEngine;

        public void Execute()
        {
            var goalNodePaths = _cityModel.GetNodePathsOfNextHood();
            var levelNodeBounds = new List<Bounds>();

            // An empty node list still reaches the subclass, as an empty bounds list.
            for (int i = 0; i < goalNodePaths.Count; i++)
            {
                var nodePath = goalNodePaths[i];
                levelNodeBounds.Add(_cityEngine.GetLevelNodeBounds(nodePath));
            }

            CallToPigeonDroneEngine(levelNodeBounds);
        }

        protected abstract void CallToPigeonDroneEngine(List<Bounds> levelNodeBounds);
    }
}
