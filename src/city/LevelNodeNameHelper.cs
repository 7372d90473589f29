/*
 * Builds a level label: the bare level number on branch 1, otherwise the branch root's level, a
 * hyphen and this level, e.g. "5-3".
 */
using fenlevio.city.config;

namespace fenlevio.city
{
    public static class LevelNodeNameHelper
    {
        public static string GetNumber(NodePath nodePath, CityConfig cityConfig)
        {
            if (nodePath.branch == 1) return nodePath.level.ToString();

            string rootLevel = cityConfig.GetRootPathOfBranch(nodePath.branch).level.ToString();
            return rootLevel + "-" + nodePath.level;
        }
    }
}
