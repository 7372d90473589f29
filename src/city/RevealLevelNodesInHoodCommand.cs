/*
 * Animates a hood's level nodes in after a blocker is removed. With input locked, it focuses on
 * the hood's nodes and prepares every main and branch node for reveal. It then reveals the main
 * nodes one at a time. Each node's branch starts in its own coroutine, which is not awaited. After
 * unlocking input, it waits half a second and focuses on the first main node.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.city
{
  public class RevealLevelNodesInHoodCommand : BaseAsyncCommand
  {
    [Inject]
    protected IBlockInputEngine _blockInputEngine;

    [Inject]
    protected ICityEngine _cityEngine;

    [Inject]
    protected CityModel _cityModel;

    public Coroutine ExecuteAsync(NodePath removedBlocker)
    {
      return StartCoroutine(RevealLevelNodesInHoodRoutine(removedBlocker));
    }

    private IEnumerator RevealLevelNodesInHoodRoutine(NodePath removedBlocker)
    {
      // An invalid path skips all steps and the routine just ends.
      if (removedBlocker.IsValid())
      {
        var mainRevealNodes = _cityModel.GetNodePathsOfHood(removedBlocker);
        if (mainRevealNodes.Count == 0)
        {
          yield break; //There are no main branch nodes to reveal here, all that was removed was a blocker
        }

        var blockToken = _blockInputEngine.LockInput("AnimateInLevelNodes after " + removedBlocker.ToString());

        _cityEngine.FocusOnSeriesOfLevelNodes(mainRevealNodes);

        foreach (var nodePath in mainRevealNodes)
        {
          _cityEngine.PrepNodeForReveal(nodePath);
        }

        // Keyed by main node path; main nodes with no branch have no entry.
        var allBranchRevealNodes = _cityModel.GetAllBranchRevealedNodes(mainRevealNodes);

        foreach (var keyValues in allBranchRevealNodes)
        {
          foreach (var nodePath in keyValues.Value)
          {
            _cityEngine.PrepNodeForReveal(nodePath);
          }
        }

        foreach (var nodePath in mainRevealNodes)
        {
          yield return _cityEngine.PlayRevealNodeAnimation(nodePath);

          List<NodePath> branchNodes;
          if (allBranchRevealNodes.TryGetValue(nodePath, out branchNodes))
          {
            // Not awaited, so a branch animates while the next main node is revealed.
            RevealBranch(branchNodes);
          }
        }

        _blockInputEngine.UnlockInput(blockToken);

        //Focus on level after reveal
        if (mainRevealNodes.Count > 0)
        {
          yield return new WaitForSeconds(0.5f); //Wait half a second before focusing on the node
          // The first entry of the hood list receives the final focus.
          yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(mainRevealNodes[0]);
        }
      }
      yield return null;
    }

    private Coroutine RevealBranch(List<NodePath> nodePaths)
    {
      return StartCoroutine(RevealBranchRoutine(nodePaths));
    }

    /// <summary>
    /// Branch nodes play strictly in list order, each waiting for the previous animation.
    /// </summary>
    private IEnumerator RevealBranchRoutine(List<NodePath> nodePaths)
    {
      foreach (var nodePath in nodePaths)
      {
        yield return _cityEngine.PlayRevealNodeAnimation(nodePath);
      }
    }
  }
}
