/*
 * Overrides the pigeon-house spawn hooks to throw shells onto grid bubbles: it sets how many
 * projectiles are thrown and which bubbles qualify, and its throw step plays the flight sound and
 * waits on the shelled bubble engine. Its completion step then builds the shell on the target's
 * node.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;

namespace fenlevio.gameplay
{
    public class SpawnShellFromPigeonHouseCommand : BaseSpawnFromPigeonHouseCommand
    {
        [Inject]
        protected IGridNodeEngine  _gridNodeEngine { get; set; }

        private const int MIN_PROJECTILE_COUNT = 1;
        private const int MAX_PROJECTILE_COUNT = 3;

        public SpawnShellFromPigeonHouseCommand() {}


        /// <summary>
        /// Static, so this cap is shared by every instance and carries over between spawns.
        /// </summary>
        static int _max = MAX_PROJECTILE_COUNT;
        protected override int GetProjectileCount()
        {
            var result = UnityEngine.Random.Range(MIN_PROJECTILE_COUNT, _max + 1);
            // Integer Random.Range excludes its upper bound, hence the +1; a roll of 3 drops the
            // next cap to 2, so 3 is followed by 1 or 2 and never comes twice in a row.
            _max = result == MAX_PROJECTILE_COUNT ? 2 : MAX_PROJECTILE_COUNT;
            return result;
        }

        protected override bool IsValidTarget(BubbleData bubbleData)
        {
            // A target must not already be a throw target, must be a connected grid bubble that is
            // not black, and must have no pigeon house, power-up, pixie or shell.
            return  !bubbleData.isThrowTarget &&
                    bubbleData.state == BubbleState.Grid &&
                    bubbleData.GridNodeData.IsConnectedToOtherNodes &&
                    bubbleData.pigeonHouse == null &&
                    bubbleData.powerUp == null &&
                    bubbleData.pixie == null &&
                    bubbleData.color != BubbleColor.Black &&
                    bubbleData.GridNodeData.shellData == null;
        }

        protected override IEnumerator StartThrow(BubbleData candidate, Vector2 throwOrigin)
        {
            var flightData = new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Gameplay.PIGEON_HOUSE_HINGE_FLIGHT);
            _gameplayNoAllocCommands.PlaySoundCommand.Execute(flightData);

            yield return _gameplayEngines.shelledBubbleEngine.StartThrowShell(throwOrigin, candidate);
        }

        protected override void CompleteThrow(BubbleData candidate)
        {
            // The attach sound, shell build and dirty flag all sit between the begin and end
            // state-change calls.
            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
            var attachFX = new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Gameplay.PIGEON_HOUSE_HINGE_ATTACH);
            _gameplayNoAllocCommands.PlaySoundCommand.Execute(attachFX);
            _gameplayNoAllocCommands.BuildShellForBubbleCommand.Execute(candidate.GridNodeData);
            _gameplayStateModel.isDirty = true;
            _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
        }
    }
}
