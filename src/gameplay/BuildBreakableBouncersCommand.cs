/*
 * Turns each breakable bouncer config into a live bouncer by handing the breakable bouncers engine
 * a creation value object. The engine is the only place the bouncers go, since no model keeps a
 * list of them here.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class BuildBreakableBouncersCommand : BaseCommand
    {
        [Inject] protected GameplayEngines _gameplayEngines;

        public void Execute(IEnumerable<BreakableBouncerConfig> bouncers)
        {
            BuildBouncers(bouncers);
        }
        
        private void BuildBouncers(IEnumerable<BreakableBouncerConfig> bouncers)
        {
            foreach (var bouncerConfig in bouncers)
            {
                // Each bouncer gets new, empty data, plus the config's type and its stored
                // position and rotation converted to Unity vector and quaternion types.
                var attachedCreateVO = new BreakableBouncersEngine.CreateBouncerVO(
                    new BreakableBouncerData(),
                    bouncerConfig.type,
                    bouncerConfig.transform.pos.ToVector3(),
                    bouncerConfig.transform.rot.ToQuaternion()
                );
                _gameplayEngines.breakableBouncersEngine.CreateBouncer(attachedCreateVO);
            }
        }
    }
}
