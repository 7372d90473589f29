/*
 * In CI builds, jumps the level forward to a requested hex row. Flammables below that height are
 * hit by fire and everything below it explodes. The scroll and any objective balloon then move to
 * a point a fixed offset below the target. The target comes from the static skipToRow, which is
 * reset to zero when read, so each request applies once. Calls to CI_Execute are dropped unless
 * SPIRIT_BUBBLES_CI is defined.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
  public class SkipToHeightCommand : BaseCommand {
    [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
    [Inject] protected FireObjectiveModel _fireObjectiveModel;
    [Inject] protected GameplayEngines _gameplayEngines;
    [Inject] protected ILevelScrollEngine _levelScrollEngine;

    public const string SKIP_TO_HEIGHT_KEY = "SKIP_TO_HEIGHT";
    private const float CAMERA_OFFSET = 5f;

    public static int skipToRow = 0;

    [Conditional("SPIRIT_BUBBLES_CI")]
    public void CI_Execute(ILevelConfigByteDeserializer config) {
      var targetHeight = GetTargetHeight();
      // With no requested row the height stays 0, so nothing is done.
      if (targetHeight <= 0) {
        return;
      }

      HitFlammables(targetHeight);
      _gameplayNoAllocCommands.ExplodeAllThingsBelowHeightCommand.Execute(targetHeight);

      // A target of 3 gives max(0, 3 - 5) = 0, so the scroll never goes below the start.
      var scrollTargetHeight = Mathf.Max(0, targetHeight - CAMERA_OFFSET);
      _levelScrollEngine.JumpForward(scrollTargetHeight);

      var balloonEngine = _gameplayEngines.objectiveBalloonEngine;
      if (balloonEngine != null) {
        _gameplayEngines.objectiveBalloonEngine.TeleportBallonTo(scrollTargetHeight);
      }
    }

    private static float GetTargetHeight() {
      var result = 0.0f;
      if (skipToRow > 0) {
        result = HexGrid.ToLocalPosition(new IntVector2(0, skipToRow)).y;
        skipToRow = 0;
      }
      return result;
    }

    private void HitFlammables(float targetHeight) {
      // Flammables are gathered first and hit only after both loops end, so nothing the hit
      // command does runs while the rooms and their flammables are being enumerated.
      var flammablesBelowHeight = new List<FireObjectiveFlammableData>();

      foreach (FireObjectiveRoom room in _fireObjectiveModel.roomsQueue) {
        foreach (FireObjectiveFlammableData flammableData in room.flammables) {
          var flammableYPosition = _gameplayEngines.fireObjectiveEngine.GetFlammableYPosition(flammableData);
          if (flammableYPosition < targetHeight) {
            flammablesBelowHeight.Add(flammableData);
          }
        }
      }

      foreach (var flammableData in flammablesBelowHeight) {
        _gameplayNoAllocCommands.FlammableHitByFireCommand.Execute(flammableData);
      }
    }
  }
}
