/*
 * Looks up display names for cities, and for levels or buildings at a node path, plus factory
 * resource options.
 */
using System.Collections.Generic;

namespace fenlevio.city
{
    public interface ICityAndLevelNamesProvider
    {
        string GetCityName(int city);
        string GetLevelName(NodePath nodePath);
        string GetNonFactoryBuildingName(NodePath nodePath);
        List<Resource.Type> GetFactoryResourceOptions(NodePath nodePath);
    }
}
