/*
 * Runs the city engine's transition for one building node as a coroutine; callers can yield on the
 * returned Coroutine until the transition finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using fenlevio.foundation;


namespace fenlevio.city
{
	public class UpdateConstructionSiteWithBuilderCommand : BaseAsyncCommand
	{

		[Inject]
		protected CityModel _cityModel;
		[Inject]
		protected ICityEngine _cityEngine;

		public Coroutine ExecuteAsync(NodePath nodePath)
		{
			return StartCoroutine(Run(nodePath));
		}

		IEnumerator Run(NodePath nodePath)
		{
			yield return _cityEngine.UpdateBuildingNodeWithTransition(nodePath, _cityModel);
		}
	}
}
