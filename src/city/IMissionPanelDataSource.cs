/*
 * Lookups a mission panel uses to turn ids into display data: city and level names, non-factory
 * building names, factory resource options, timed-event icons, and the first unbuilt blocker
 * level.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;

namespace fenlevio.city
{
    public interface IMissionPanelDataSource
    {
        string GetCityName(int city);
        
        string GetLevelName(NodePath nodePath);

        string GetNonFactoryBuildingName(NodePath nodePath);

        List<Resource.Type> GetFactoryResourceOptions(NodePath nodePath);

        Sprite GetTimedEventIcon(TimedEvent timedEvent);

        int GetFirstUnbuiltBlockerLevel();
    }
}
