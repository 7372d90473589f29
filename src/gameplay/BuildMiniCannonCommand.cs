/*
 * Creates mini cannons from config. Each one gets a color, either black or the color mapped to its
 * configured group. Its data is added to the model's active list and created in the engine at the
 * config position and rotation.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class BuildMiniCannonCommand : BaseCommand
    {
        [Inject] protected GameplayEngines _gameplayEngines;
        [Inject] protected BubbleColorModel _bubbleColorModel;
        [Inject] protected MiniCannonModel _miniCannonModel;

        public void Execute(IEnumerable<MiniCannonConfig> miniCannons)
        {
            foreach (var miniCannonConfig in miniCannons)
            {
                var color = BubbleColor.Black;
                // Any load type other than Colored keeps Black and ignores the color group.
                // Colored ones need groupToColorMap filled beforehand.
                if (miniCannonConfig.bubbleLoadType == MiniCannonConfig.BubbleLoadType.Colored) {
                    color = _bubbleColorModel.groupToColorMap[miniCannonConfig.bubbleColorGroup];
                }
        
                var data = new MiniCannonData
                {
                    color = color,
                    type = miniCannonConfig.bubbleLoadType
                };
                // The model list and the engine share the same data instance.
                _miniCannonModel.activeMiniCannons.Add(data);
                _gameplayEngines.miniCannonEngine.CreateMiniCannon(data, miniCannonConfig.transform.pos.ToVector3(),
                    miniCannonConfig.transform.rot.ToQuaternion());
            }
        }
    }
}
