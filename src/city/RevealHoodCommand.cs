/*
 * Reveals the next part of the current city after a monument or roadblock. With input locked, a
 * built blocker that does not end the city first triggers a map update and has its hood's nodes
 * hidden. Clouds are then revealed up to the highest revealable blocker. One follow-up runs: a
 * teasing node, the reveal of the hood's level nodes, or a focus on the last unlocked level. The
 * last revealed monument is stored and input is unlocked before any end-of-content dialog.
 */
using System.Collections;
using System.Collections.Generic;
using fenlevio.foundation;
using UnityEngine;
using fenlevio.application;

namespace fenlevio.city
{
  public class RevealHoodCommand : BaseAsyncCommand
  {
    [Inject]
    protected CityModel _cityModel;

    [Inject]
    protected ICityEngine _cityEngine;

    [Inject]
    protected IBlockInputEngine _blockInputEngine;

    public Coroutine ExecuteAsync(NodePath startingMonument)
    {
      return StartCoroutine(Run(startingMonument));
    }

    private IEnumerator Run(NodePath startingMonument)
    {
      var currentCity = _cityModel.GetCityIndex();

      // Blockers outside the loaded city end the routine without locking input.
      if (startingMonument.city != currentCity)
      {
        yield break;
      }

      var buildingType = _cityModel.GetBuildingType(startingMonument);
      var isBlocker = buildingType == BuildingType.Monument || buildingType == BuildingType.Roadblock;

      if (!isBlocker)
      {
        SBDebug.LogError("RevealHoodCommand should only be called with a blocker: " + startingMonument.ToString());
        yield break;
      }

      var blockToken = _blockInputEngine.LockInput("Reveal hood");

      _commandFactory.Get<UpdateServerTimeForTimeLockedLevelsCommand>().Execute();

      // This flag gates the map update, the hiding of nodes and the later level node reveal.
      var isRevealingNewHoodAfterMonumentBuilt = _cityModel.IsBuildingBuilt(startingMonument) && !_cityModel.IsBuildingEndOfCity(startingMonument);

      if (isRevealingNewHoodAfterMonumentBuilt)
      {
        _commandFactory.Get<UpdateServerTimeInCityModelCommand>().Execute();
        _commandFactory.Get<UpdateCityMapCommand>().Execute();
        DisableNodesInHood(startingMonument);
      }

      var highestRevealableMonument = _commandFactory.Get<GetHighestRevealableMonumentInCurrentCityCommand>().Execute();

      var highestCloudNode = highestRevealableMonument;

      // If the highest revealable blocker is already built, clouds reach to the blocker after it.
      if (_cityModel.IsBuildingBuilt(highestRevealableMonument))
      {
        highestCloudNode = _cityModel.GetNextBlocker(highestRevealableMonument);
      }

      var hasCloudsToReveal = _cityEngine.HasCloudsToReveal(highestCloudNode.level);
      
      if (hasCloudsToReveal) {
        var startingMonumentLevel = startingMonument.level;
        var levelNodes = new List<NodePath>();

        // Collects main-branch paths from the starting level to the cloud level inclusive; e.g.
        // levels 20 to 35 give 16 paths.
        for (var a = 0; a <= highestCloudNode.level - startingMonumentLevel; a++) {
          levelNodes.Add(new NodePath(currentCity, 1, startingMonumentLevel + a));
        }

        yield return _commandFactory.Get<PlayRevealCloudsAnimationCommand>().ExecuteAsync(highestCloudNode.level, levelNodes);
      }

      var lowestTimeLockedLevelSegment = _commandFactory.Get<GetLowestTimeLockedLevelSegmentSeenCommand>().Execute();
      
      // Applies only to a fresh reveal where a time-locked segment exists whose starting monument
      // is not further on the main branch than this blocker.
      var shouldShowTeasingNode = isRevealingNewHoodAfterMonumentBuilt && lowestTimeLockedLevelSegment != null && !lowestTimeLockedLevelSegment.startingMonument.IsFurtherOnMainBranch(startingMonument);

      if (shouldShowTeasingNode) 
      {
        yield return _cityEngine.PlayRevealTeasingNodeAnimation();
      }
      else if (isRevealingNewHoodAfterMonumentBuilt)
      {
        _commandFactory.Get<UpdatePigeonDronePositionsCommand>().Execute();
        yield return _commandFactory.Get<RevealLevelNodesInHoodCommand>().ExecuteAsync(startingMonument);
      } 
      else if (hasCloudsToReveal)
      {
        var levelToFocus = _cityModel.GetLastUnlockedMainBranchLevelPath();
        yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(levelToFocus);
      }

      _commandFactory.Get<UpdateLastRevealedMonumentCommand>().Execute(highestRevealableMonument);
      _commandFactory.Get<UpdateServerTimeInCityModelCommand>().Execute();
      // Input is released before the dialog below is awaited.
      _blockInputEngine.UnlockInput(blockToken);

      if (shouldShowTeasingNode)
      {
        yield return _commandFactory.Get<ShowTimeLockedLevelsEndOfContentDialogCommand>().ExecuteAsync();
      }
    }

    /// <summary>
    /// Hides the teasing node, each node of the hood and each branch node revealed from those hood
    /// nodes.
    /// </summary>
    private void DisableNodesInHood(NodePath startingMonument)
    {
      _cityEngine.DisableTeasingNode();

      var nodePaths = _cityModel.GetNodePathsOfHood(startingMonument);
      foreach (var nodePath in nodePaths)
      {
        _cityEngine.DisableNodeVisuals(nodePath);
      }

      var allBranchRevealedNodes = _cityModel.GetAllBranchRevealedNodes(nodePaths);
      foreach (var branchRevealedNode in allBranchRevealedNodes)
      {
        foreach (var nodePath in branchRevealedNode.Value)
        {
          _cityEngine.DisableNodeVisuals(nodePath);
        }
      }
    }
  }
}
