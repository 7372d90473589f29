/*
 * Releases turbines from the bubbles clogging them and launches them through the turbine engine.
 * For each turbine with a clogging node, the two-way clog link is removed, throwing if the node
 * doesn't list the turbine. The turbine is then launched, with or without delay, unless its
 * connected node has shell data.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class UnclogTurbineCommand : BaseNoAllocCommand
    {
        [Inject] protected GameplayEngines _gameplayEngines;

        public void Execute(List<TurbineData> turbinesToUnclog, bool shouldDelayForDrop)
        {
            for (int i = 0; i < turbinesToUnclog.Count; i++)
            {
                var turbineData = turbinesToUnclog[i];
                var cloggingGridNodeData = turbineData.cloggingGridNode;

                // Turbines that aren't clogged are skipped entirely and are not launched.
                if (cloggingGridNodeData != null)
                {
                    if (cloggingGridNodeData.cloggedTurbines.Contains(turbineData))
                    {
                        cloggingGridNodeData.cloggedTurbines.Remove(turbineData);
                    }
                    else
                    {
                        throw new UnityEngine.UnityException("Clogging bubble didn't actually registered clogging this turbine.");
                    }

                    // The link is cleared even for turbines that end up not launched below.
                    turbineData.cloggingGridNode = null;

                    // do not launch the turbine if the connected gridnode is about to explode
                    if (turbineData.connectedGridNode.shellData == null)
                    {
                        // shouldDelayForDrop picks DelayedLaunch over an immediate Launch.
                        if (shouldDelayForDrop)
                        {
                            _gameplayEngines.turbineEngine.DelayedLaunch(turbineData);
                        }
                        else
                        {
                            _gameplayEngines.turbineEngine.Launch(turbineData);
                        }
                    }
                }
            }
        }
    }
}
