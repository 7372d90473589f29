/*
 * Places turbines on the hex grid and relays their flame trigger events. Create spawns a behaviour
 * from the pool, moves it to the connected grid node's position, attaches it to the turbine data,
 * subscribes to its three trigger signals and connects it to one or two bubble nodes. Destroy
 * undoes these steps in reverse and returns the behaviour to the pool. Launch, DelayedLaunch,
 * OnTurbineFall and SetTurbineAppearanceActive look the behaviour up from the data, so a turbine
 * must have gone through Create first. Listeners subscribe once to the engine's own signals
 * instead of to each turbine's trigger.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
    public class TurbineEngine : BaseHexGridEngine, ITurbineEngine
    {
        public TurbinePool pool;
        /// <summary>
        /// Bounds of the random delay DelayedLaunch passes to LaunchTurbine; Launch passes zero
        /// instead.
        /// </summary>
        private const float MIN_DELAY = .1f;
        private const float MAX_DELAY = .35f;

        public TurbineEngine()
		{
			// The relay signals are created in the constructor, so they exist before any Create
			// hooks a trigger into them.
			GridNodePassedTurbineSignal = new Signal<GridNodeData>();
            BreakableBouncerPassedTurbineSignal = new Signal<BreakableBouncerData>();
            FireObjectiveFlammablePassedTurbineSignal = new Signal<FireObjectiveFlammableData, TurbineData>();
        }

        public void Create(TurbineData turbine)
        {
            TurbineBehaviour turbineBehaviour = pool.Spawn(transform);

            var connectedNode = GetBehaviourFromData<GridNodeBehaviour>(turbine.connectedGridNode);
            turbineBehaviour.transform.position = connectedNode.transform.position;
            AttachBehaviourToData(turbine, turbineBehaviour);

            // Destroy removes these same three handlers before despawning, so a behaviour goes
            // back to the pool without this engine's listeners.
            turbineBehaviour.turbineFlameTrigger.gridNodePassedTurbineSignal.AddListener(HandleGridNodePassedTurbine);
            turbineBehaviour.turbineFlameTrigger.breakableBouncerPassedTurbineSignal.AddListener(HandleBreakableBouncerPassedTurbine);
            turbineBehaviour.turbineFlameTrigger.flammablePassedTurbineSignal.AddListener(HandleFireObjectiveFlammablePassedTurbine);

            // When the turbine data holds a clogging grid node, that node's behaviour is passed to
            // ConnectBubble as well as the connected node.
            bool wasCloggingNodeDestroyed = turbine.cloggingGridNode != null;
            if (wasCloggingNodeDestroyed)
            {
                GridNodeBehaviour cloggingGridNodeBehaviour = GetBehaviourFromData<GridNodeBehaviour>(turbine.cloggingGridNode);
                turbineBehaviour.ConnectBubble(connectedNode, cloggingGridNodeBehaviour);
            }
            else
            {
                turbineBehaviour.ConnectBubble(connectedNode);
            }

        }

        public void Destroy(TurbineData turbine)
        {
            var behaviour = GetBehaviourFromData<TurbineBehaviour>(turbine);
            behaviour.turbineFlameTrigger.gridNodePassedTurbineSignal.RemoveListener(HandleGridNodePassedTurbine);
            behaviour.turbineFlameTrigger.breakableBouncerPassedTurbineSignal.RemoveListener(HandleBreakableBouncerPassedTurbine);
            behaviour.turbineFlameTrigger.flammablePassedTurbineSignal.RemoveListener(HandleFireObjectiveFlammablePassedTurbine);
            // Disconnect runs after the listeners are removed and before the behaviour is returned
            // to the pool.
            behaviour.Disconnect();

            pool.Despawn(behaviour);
        }

        public void Launch(TurbineData turbineData)
        {
            var turbine = GetBehaviourFromData<TurbineBehaviour>(turbineData);
            turbine.LaunchTurbine(0f);
        }

        public void DelayedLaunch(TurbineData turbineData)
        {
            var turbine = GetBehaviourFromData<TurbineBehaviour>(turbineData);
            // Each call draws a new delay between 0.1 and 0.35, so turbines launched together
            // start at staggered times.
            turbine.LaunchTurbine(Random.Range(MIN_DELAY, MAX_DELAY));
        }

        public void OnTurbineFall(List<TurbineData> turbines)
        {
            // Turbines are told of the fall in list order; an empty list does nothing.
            for (int i = 0; i < turbines.Count; i++)
            {
                var behavior = GetBehaviourFromData<TurbineBehaviour>(turbines[i]);
                behavior.OnTurbineFall();
            }
        }

        public void SetTurbineAppearanceActive(TurbineData turbine, bool active)
        {
            var behaviour = GetBehaviourFromData<TurbineBehaviour>(turbine);
            behaviour.SetAppearanceActive(active);
        }
        
        /// <summary>
        /// Relays of the trigger events from every created turbine; the private handlers below only
        /// redispatch their arguments unchanged.
        /// </summary>
        public Signal<GridNodeData> GridNodePassedTurbineSignal { get; private set; }
        public Signal<BreakableBouncerData> BreakableBouncerPassedTurbineSignal { get; private set; }
        public Signal<FireObjectiveFlammableData, TurbineData> FireObjectiveFlammablePassedTurbineSignal { get; private set; }
        private void HandleGridNodePassedTurbine(GridNodeData data)
        {
            GridNodePassedTurbineSignal.Dispatch(data);
        }

        private void HandleBreakableBouncerPassedTurbine(BreakableBouncerData data)
        {
            BreakableBouncerPassedTurbineSignal.Dispatch(data);
        }

        /// <summary>
        /// The turbine data is passed along with the flammable, so listeners know which turbine the
        /// flammable passed.
        /// </summary>
        private void HandleFireObjectiveFlammablePassedTurbine(FireObjectiveFlammableData flammableData, TurbineData turbineData)
        {
            FireObjectiveFlammablePassedTurbineSignal.Dispatch(flammableData, turbineData);
        }
    }
}
