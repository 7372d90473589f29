/*
 * Creates each iron magnet from its config's state, strength and radius. It places the magnet in
 * the engine at the config position and keeps the same data instance in the iron magnet model's
 * list.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class BuildIronMagnetsCommand : BaseCommand
    {
        [Inject] protected IronMagnetModel _ironMagnetModel;
        [Inject] protected GameplayEngines _gameplayEngines;

        public void Execute(IEnumerable<IronMagnetConfig> ironMagnets)
        {
            foreach (var ironMagnet in ironMagnets)
            {
                CreateIronMagnet(ironMagnet);
            }
        }
        
        private void CreateIronMagnet(IronMagnetConfig ironMagnetConfig)
        {
            var data = new IronMagnetData
            {
                state = ironMagnetConfig.state,
                strength = ironMagnetConfig.strength,
                radius = ironMagnetConfig.radius
            };
        
            _gameplayEngines.ironMagnetEngine.CreateMagnet(data, ironMagnetConfig.transform.pos.ToVector3());
            // The model holds the very data object the engine was given, so changes through either
            // side are shared.
            _ironMagnetModel.ironMagnets.Add(data);
        }
    }
}
