/*
 * Builds a BeatALevel mission whose level options are the paths of level nodes from the city
 * config that pass a FilterSet, with the filters chosen by branch, tier and the player's missing
 * resources. Returns null when the arguments are unsupported or no node passes.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
  public class CreateBeatALevelMissionCommand : BaseCommand
  {
    [Inject]
    protected CityModel _cityModel;
    
    public Mission Execute(MissionConfig config, PlayerProgressionState progressionState, int tier, bool mainBranch) 
    {
      Mission mission = null;
      
      // Only tiers 1 to 3 are accepted, and tier 1 only off the main branch; for example,
      // mainBranch true with tier 1 logs an error and returns null.
      if ((mainBranch && tier == 1) || (tier < 1) || (tier > 3))
      {
        SBDebug.LogError("Unsupported CreateBeatALevelMissionCommand arguments", tier + " " + mainBranch);
      }
      else
      {
        List<LevelNodeConfig> allLevelNodes = _cityModel.GetCityConfig().levelNodes;
        
        FilterSet<LevelNodeConfig> filterSet = new FilterSet<LevelNodeConfig>
        {
          new IsUnlockedLevelNodeFilter(_cityModel).AllowEmptyResult()
        };

        if (mainBranch)
        {
          filterSet.Add(new IsOnMainBranchLevelNodeFilter().AllowEmptyResult());
        }
        else
        {
          // Off the main branch, main-branch nodes are removed from the input list itself rather
          // than added as a filter.
          List<LevelNodeConfig> mainBranchNodes = new FilterSet<LevelNodeConfig> { new IsOnMainBranchLevelNodeFilter().AllowEmptyResult() }.GetFilterResult(allLevelNodes);
          allLevelNodes = allLevelNodes.FindAll(levelNodeConfig => !mainBranchNodes.Contains(levelNodeConfig));
        }

        filterSet.Add(new CurrentTierLevelNodeFilter(_cityModel, tier).AllowEmptyResult());

        if (tier == 3)
        {
          // Only tier 3 adds this filter, and it is added without AllowEmptyResult.
          filterSet.Add(new NotMasteredLevelNodeFilter(_cityModel));
        }

        if (progressionState.missingResourceTypes.Count > 0)
        {
          filterSet.Add(new HasAnyResourcesLevelNodeFilter(_cityModel, progressionState.missingResourceTypes));
        }

        FilterSet<LevelNodeConfig> lnFilterSetFinal = filterSet;
          
        List<NodePath> nodePathList = lnFilterSetFinal.GetFilterResult(allLevelNodes).ConvertAll(levelNodeConfig => levelNodeConfig.path);

        // With no surviving paths, no mission is created and null is returned.
        if (nodePathList.Count > 0)
        {
          mission = new Mission {
            type = Mission.Type.BeatALevel,
            bucket = config.bucket,
            priority = config.priority,
          };
          
          mission.levelOptions = nodePathList;
        }
      }

      return mission;
    }
  }
}
