/*
 * Tears down turbines by unlinking each one from its connected grid node and from any clogging
 * node, then handing it to the turbine engine to destroy. Both links are two-way, so each node's
 * list must contain the turbine. If one doesn't, an exception is thrown, and turbines earlier in
 * the list have already been destroyed by then.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class DestroyTurbinesCommand : BaseNoAllocCommand
    {
        [Inject] protected GameplayEngines _gameplayEngines;

        public void Execute(List<TurbineData> turbines)
        {
            foreach (TurbineData turbineData in turbines)
            {
                // connectedGridNode is dereferenced without a null check, so every turbine passed
                // in must still be attached to a node.
                GridNodeData connectedGridNodeData = turbineData.connectedGridNode;

                if (connectedGridNodeData.turbines.Contains(turbineData))
                {
                    connectedGridNodeData.turbines.Remove(turbineData);
                }
                else
                {
                    throw new UnityException("Connected grid node didn't actually registered this turbine.");
                }

                turbineData.connectedGridNode = null;

                GridNodeData cloggingGridNodeData = turbineData.cloggingGridNode;
                // Clogging is optional; a turbine with no clogging node goes straight to
                // destruction once its connection is cleared.
                if (cloggingGridNodeData != null)
                {
                    if (cloggingGridNodeData.cloggedTurbines.Contains(turbineData))
                    {
                        cloggingGridNodeData.cloggedTurbines.Remove(turbineData);
                    }
                    else
                    {
                        throw new UnityException("Clogging grid node didn't actually registered clogging this turbine.");
                    }

                    turbineData.cloggingGridNode = null;
                }

                // The engine is called only after both links are cleared, so the node lists no
                // longer reference the turbine.
                _gameplayEngines.turbineEngine.Destroy(turbineData);
            }
        }
    }
}
