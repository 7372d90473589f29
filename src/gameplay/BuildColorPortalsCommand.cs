/*
 * For each portal config, looks up the color mapped to its group, wraps that color in a
 * ColorPortalData, runs the physics-culling configuration command on it, then asks the color
 * portal engine to create a portal at the config's position, scale and rotation.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
  public class BuildColorPortalsCommand : BaseCommand
  {
    [Inject]
    protected BubbleColorModel            _colorModel;
    [Inject]
    protected GameplayEngines             _gameplayEngines;
    [Inject]
    protected GameplayNoAllocCommands     _gameplayNoAllocCommands;
    
    public void Execute(IEnumerable<ColorPortalConfig> portals)
    {
      foreach (var portalConfig in portals)
      {
        var color = _colorModel.groupToColorMap[portalConfig.group];

        var data = new ColorPortalData { color = color };
        // Runs before the data is placed into the creation object, so the engine receives
        // already-configured data.
        _gameplayNoAllocCommands.ConfigurePhysicsCullingDataCommand.Execute(data);

        var creationVo = new ColorPortalEngine.ColorPortalCreationVo
        {
          data = data,
          pos = portalConfig.transform.pos,
          scale = portalConfig.transform.scl,
          rot = portalConfig.transform.rot
        };
        
        _gameplayEngines.colorPortalEngine.CreateColorPortal(creationVo);
      }
    }
  }
}
