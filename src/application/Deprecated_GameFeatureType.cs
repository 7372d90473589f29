/*
 * Enumerates features with implicit values, with None as 0 and each later member one higher than
 * the one before. Inserting or reordering members therefore shifts the number of every member
 * after the change.
 */
namespace fenlevio.application
{
    public enum Deprecated_GameFeatureType
    {
        None,
        LaunchLevelFromMap,
        ResourceCollection,
        RemoveHingeBoost,
        ConstructionSites,
        MultipleTiers,
        Restaurants,
        Traders,
        Monuments,
        Factories,
        FireballBoost,
        BombRushBoost,
        PocketsIntroduction,
        BuildRestaurant,
        WorldHubAfterMonument,
        ChooseNextCity,
        NewCityNoResources,
        ForceTapSecondMonument,
    }
}
