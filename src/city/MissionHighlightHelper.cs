/*
 * Maps a mission to the map node that should be highlighted and to whether that node is a level or
 * a building. Missions with several level options cycle through them by tap count. Missions with
 * one target use it directly. Missions with nothing to point at return an empty info whose type
 * stays None.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public struct MissionHighlightInfo
    {
        public HighlightMissionNodeCommand.HighlightType highlightType;
        public NodePath focusPath;

        /// <summary>
        /// A default-constructed info has type None, so it fails this check whatever its path
        /// holds.
        /// </summary>
        public bool IsValid() {
            return focusPath.IsValid() && highlightType != HighlightMissionNodeCommand.HighlightType.None;
        }
    }

    public static class MissionHighlightHelper
    {
        public static MissionHighlightInfo GetHighlightInfo(Mission mission, int subsequentTapIndex)
        {
            // This starts as None with a default path, and branches that assign nothing return it
            // unchanged.
            MissionHighlightInfo highlightInfo = new MissionHighlightInfo();

            switch (mission.type)
            {
                case Mission.Type.BeatALevel:
                case Mission.Type.DailyChallenge:
                case Mission.Type.CoffeeRushUpgradeToTier2:
                case Mission.Type.CoffeeRushUpgradeToTier3:
                    {
                        // An empty option list leaves the info unset, which also keeps the modulo
                        // below from dividing by zero.
                        if (mission.levelOptions.Count > 0)
                        {
                            highlightInfo.highlightType = HighlightMissionNodeCommand.HighlightType.Level;
                            // The tap index wraps around the options. With 3 options, taps 0, 1, 2
                            // and 3 pick options 0, 1, 2 and 0.
                            highlightInfo.focusPath = mission.levelOptions[subsequentTapIndex % mission.levelOptions.Count];
                        }
                    }
                    break;
                // Factory collection reads the same levelOptions list but marks the result as a
                // building highlight.
                case Mission.Type.CollectFromFactories:
                    {
                        if (mission.levelOptions.Count > 0)
                        {
                            highlightInfo.highlightType = HighlightMissionNodeCommand.HighlightType.Building;
                            highlightInfo.focusPath = mission.levelOptions[subsequentTapIndex % mission.levelOptions.Count];
                        }
                    }
                    break;
                // These types focus their single mission.target as a level node, with no cycling
                // by tap index.
                case Mission.Type.BeatNextLevel:
                case Mission.Type.CoffeeRushReachMonument:
                    {
                        highlightInfo.highlightType = HighlightMissionNodeCommand.HighlightType.Level;
                        highlightInfo.focusPath = mission.target;
                    }
                    break;
                case Mission.Type.BuildFactory:
                case Mission.Type.UpgradeFactory:
                case Mission.Type.BuildRestaurant:
                case Mission.Type.BuildMonument:
                case Mission.Type.BuildRoadblock:
                case Mission.Type.Trade:
                    {
                        highlightInfo.highlightType = HighlightMissionNodeCommand.HighlightType.Building;
                        highlightInfo.focusPath = mission.target;
                    }
                    break;
                case Mission.Type.GoToCity:
                case Mission.Type.Quest:
                case Mission.Type.SpinAdWheel:
                case Mission.Type.SocialIdentityLogin:
                case Mission.Type.TimedEvent:
                    {
                        //Doesn't need to highlight anything
                    }
                    break;
                // Unlisted types log an error and fall through to return the empty info.
                default:
                {
                    SBDebug.LogError("Unsupported mission type to GetHighlightInfo", mission.type.ToString());
                }
                break;
            }

            return highlightInfo;
        }
    }
}
