/*
 * Contract for turbines: create, destroy, launch at once or with a delay, react to a list of
 * fallen turbines and toggle appearance. Signals report grid nodes, breakable bouncers and
 * flammables passing a turbine; the flammable signal also carries the turbine.
 */
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;
using System.Collections.Generic;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public interface ITurbineEngine : IBaseEngine
	{
		Signal<GridNodeData> GridNodePassedTurbineSignal { get; }
		Signal<BreakableBouncerData> BreakableBouncerPassedTurbineSignal { get; }
		Signal<FireObjectiveFlammableData, TurbineData> FireObjectiveFlammablePassedTurbineSignal { get; }

		void Create (TurbineData turbine);
		void Destroy (TurbineData turbine);
		void Launch (TurbineData turbineData);
		void DelayedLaunch (TurbineData turbineData);
		void OnTurbineFall (List<TurbineData> turbines);
		void SetTurbineAppearanceActive (TurbineData turbine, bool active);
	}
}
