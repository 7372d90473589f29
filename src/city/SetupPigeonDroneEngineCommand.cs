/*
 * Sets up pigeon drones from the level node bounds the base command supplies, skipping the engine
 * call when the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.city
{
  public class SetupPigeonDroneEngineCommand : BaseUpdatePigeonDroneEngineCommand
  {
    public SetupPigeonDroneEngineCommand() : base()
    {

    }

    protected override void CallToPigeonDroneEngine(List<Bounds> levelNodeBounds)
    {
      if (levelNodeBounds.Count > 0)
      {
        _pigeonDroneEngine.SetupPigeonDrones(levelNodeBounds);
      }
    }
  }
}
