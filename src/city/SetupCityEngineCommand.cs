/*
 * Sets up the city engine with the city model, inventory, time service, lowest time-locked segment
 * seen and coffee-rush progress. If the background has clouds, it loads the cloud effect scene
 * additively and copies its cloud and shadow materials onto each cloud. The loaded root is then
 * destroyed.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
  public class SetupCityEngineCommand : AsyncCommand
  {
    [Inject]
    protected ICityEngine _cityEngine;

    [Inject]
    protected CityModel _cityModel;

    [Inject]
    protected UserDataModel _userDataModel;

    [Inject]
    protected IDateTimeService _dateTimeService;

    public SetupCityEngineCommand() : base()
    {

    }

    protected override IEnumerator Run()
    {
      var progress = _userDataModel.GetProgress();
      var coffeeRushProgress = progress.GetCoffeeRushProgress();
      var lowestTimeLockedLevelSegment = _commandFactory.Get<GetLowestTimeLockedLevelSegmentSeenCommand>().Execute();
      _cityEngine.Setup(_cityModel, _userDataModel.GetInventory(), _dateTimeService, lowestTimeLockedLevelSegment, coffeeRushProgress);

      var backgroundRoot = SceneRoot.GetInstance<CityBackgroundRoot>();
      // Without background clouds the cloud effect scene is never loaded.
      if (backgroundRoot.cityClouds.Count > 0)
      {
        yield return _commandFactory.Get<LoadSceneAdditiveCommand<CityCloudEffectRoot>>().ExecuteAsync();
        var cloudsRoot = SceneRoot.GetInstance<CityCloudEffectRoot>();
        foreach (var cloudsBehaviour in backgroundRoot.cityClouds)
        {
          cloudsBehaviour.clouds.material = cloudsRoot.cloudMaterial;
          cloudsBehaviour.cloudsShadow.material = cloudsRoot.cloudShadowMaterial;
        }

        // Only the assigned materials are needed, so the loaded root object is removed afterwards.
        UnityEngine.Object.Destroy(cloudsRoot.gameObject);
      }
    }
  }
}
