/*
 * Plays the outcome of a build dialog on the city map while input is locked. For a new build or an
 * upgrade, it focuses the camera on the building, refreshes the factory sprite when there is
 * factory progress, and plays the construction animation and the resource count-ups in an order
 * set by building type. The city map is then updated and input unlocked. A newly built monument or
 * roadblock then reveals its neighbourhood.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class ShowBuildingBuiltAnimationCommand : BaseAsyncCommand
	{
		[Inject]
		protected IBlockInputEngine _blockInputEngine;

		[Inject]
		protected ICityEngine _cityEngine;

		[Inject]
		protected CityModel _cityModel;

		[Inject]
		protected UserDataModel _userDataModel;

		[Inject]
		protected AuxEnginesHolder _auxScenesHolder;

		public Coroutine ExecuteAsync(BaseBuildDialogRoot.BuildResult buildResult, NodePath nodePath)
		{
			return StartCoroutine(Run(buildResult, nodePath));
		}

		private IEnumerator Run(BaseBuildDialogRoot.BuildResult buildResult, NodePath nodePath)
		{
			// The lock is named after the command's runtime type and the token is handed back to
			// UnlockInput below; any other result type skips straight to the map update and
			// unlock.
			BlockInputToken blockToken = _blockInputEngine.LockInput(GetType().ToString());
			BuildingType buildingType = _cityModel.GetBuildingType(nodePath);

			if (buildResult.buildResultType == BaseBuildDialogRoot.BuildResult.BuildResultType.WasBuilt ||
				buildResult.buildResultType == BaseBuildDialogRoot.BuildResult.BuildResultType.WasUpgraded)
			{
				SBDebug.AddBreadcrumb("Animating building " + buildResult.buildResultType + " at " + nodePath);
				yield return _commandFactory.Get<FocusOnBuildingNodeCommand>().ExecuteAsync(nodePath, 0.7f);

				var buildingProgress = _cityModel.GetBuildingProgress(nodePath);
				IFactoryProgressReadonly factoryProgress = buildingProgress.GetFactoryProgress();
				// Without factory progress, no sprite update is made.
				if (factoryProgress != null)
				{
					Resource.Type resourceType = buildingProgress.GetFactoryProgress().GetResourceType();
					int resourceTierIndex = factoryProgress.GetUpgradeTierIndex();
					_cityEngine.UpdateFactorySprite(nodePath, resourceType, resourceTierIndex);
				}

				// The rect is read after the focus has finished, so the count-ups start from the
				// building's position once focused.
				Rect buildingRect = _cityEngine.ScreenRectOfBuildingNode(nodePath);

				//monument and trader need to play their animation in order to reveal the smoke from their constructions
				if (buildingType == BuildingType.Monument || buildingType == BuildingType.Trader)
				{
					yield return TradingAnimation(buildResult, buildingRect);
					yield return _cityEngine.PlayBuildingConstructionAnimation(nodePath);
				}
				else
				{
					yield return _cityEngine.PlayBuildingConstructionAnimation(nodePath);
					yield return TradingAnimation(buildResult, buildingRect);
				}
			}

			_commandFactory.Get<UpdateCityMapCommand>().Execute();

			// Input is unlocked before the reveal, so the hood reveal runs outside this command's
			// lock.
			_blockInputEngine.UnlockInput(blockToken);

			if (buildResult.buildResultType == BaseBuildDialogRoot.BuildResult.BuildResultType.WasBuilt)
			{
				if (buildingType == BuildingType.Monument || buildingType == BuildingType.Roadblock)
				{
					yield return _commandFactory.Get<RevealHoodCommand>().ExecuteAsync(nodePath);
				}
			}
		}

		private Coroutine TradingAnimation(BaseBuildDialogRoot.BuildResult buildResult, Rect buildingRect)
		{
			return StartCoroutine(TradingAnimationRoutine(buildResult, buildingRect));
		}

		private IEnumerator TradingAnimationRoutine(BaseBuildDialogRoot.BuildResult buildResult, Rect buildingRect)
		{
			// Costs are counted first and gains after, with resources before coins in each half.
			// Boosts come last and start from the rect's yMin edge rather than its centre.
			ResourceCollection negativeResources = buildResult.netResources.GetNegativeResources();
			ResourceCollection positiveResources = buildResult.netResources.GetPositiveResources();

			IResourceBarEngine resourceBarEngine = _auxScenesHolder.resourceBarEngine;

			if (!negativeResources.IsEmpty())
			{
				yield return resourceBarEngine.CountUpResources(negativeResources, buildingRect.center);
			}

			int netCoins = buildResult.netCoins;
			// A netCoins of 0 plays no coin count-up in either half.
			if (netCoins < 0)
			{
				yield return resourceBarEngine.CountUpCoins(netCoins, buildingRect.center);
			}

			if (!positiveResources.IsEmpty())
			{
				yield return resourceBarEngine.CountUpResources(positiveResources, buildingRect.center);
			}

			if (netCoins > 0)
			{
				yield return resourceBarEngine.CountUpCoins(netCoins, buildingRect.center);
			}

			if (buildResult.boosts.Count > 0)
			{
				yield return resourceBarEngine.CountUpBoosts(buildResult.boosts, new Vector2(buildingRect.center.x, buildingRect.yMin));
			}
		}
	}
}
