/*
 * Completes the map-launch tutorial at once, switching on the city UI cameras first unless the map
 * UI is in use, and reports the city UI as the feature it unlocks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;

namespace fenlevio.city
{
	public class MapIntroTutorialCommand : BaseTutorialCommand
	{
		public MapIntroTutorialCommand()
		{
		}

		[Inject]
		protected ICityEngine _cityEngine;
		[Inject]
		protected ApplicationSignals _applicationSignals;
		[Inject]
		protected IPigeonDroneEngine _pigeonDroneEngine;
		[Inject]
		protected FeatureFlags _featureFlags;
		[Inject]
		protected MapUIModel _mapUIModel;

		/// <summary>
		/// Builds a fresh list on every read, so one caller's changes do not affect another's.
		/// </summary>
		public override List<string> FeatureUnlocks
		{
			get
			{
				return new List<string>
				{
                  	UnlockableFeatures.CITY_UI,
				};
			}
		}

		protected override IEnumerator Run()
		{
			if(!_mapUIModel.IsUsingMapUI)
			{	_commandFactory.Get<ActivateCityUICamerasCommand>().Execute();
			}

			_commandFactory.Get<CompleteTutorialCommand>().Execute(Tutorials.LAUNCH_LEVEL_FROM_MAP);

			yield break;
		}
	}
}
