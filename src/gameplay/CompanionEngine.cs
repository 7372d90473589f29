/*
 * Implements ICompanionEngine by forwarding setup, hiding and animation requests to the
 * CompanionCharacter, and it exposes where spawned power-ups start. Setup switches the character
 * straight into its idle set, which the character's fidget routine waits for.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class CompanionEngine : BaseEngine, ICompanionEngine
    {
        public CompanionCharacter companionCharacter;
        public UnityEngine.Transform improvedPowerUpLaunchLocation;

        public void SetupWithSpineCharacter(SpineCharacterWrapper character)
        {
            companionCharacter.SetupWithSpineCharacter(character);
            companionCharacter.PlayIdleAnimation();
        }

        public void HideCompanion()
        {
            companionCharacter.gameObject.SetActive(false);
        }

        public void PlayCharacterAnimation(CompanionCharacterAnimation animation)
        {
            // Any enum value not listed here leaves the character unchanged.
            switch (animation)
            {
                case CompanionCharacterAnimation.Idle:
                    companionCharacter.PlayIdleAnimation();
                    break;
                
                case CompanionCharacterAnimation.Cheer:
                    companionCharacter.PlayCheerAnimation();
                    break;

                case CompanionCharacterAnimation.Winning:
                    companionCharacter.PlayWinAnimation();
                    break;

                case CompanionCharacterAnimation.Losing:
                    companionCharacter.PlayLoseAnimation();
                    break;

                case CompanionCharacterAnimation.Spawn:
                    companionCharacter.PlaySpawnAnimation();
                    break;
            }
        }

        public Vector3 GetPowerUpLaunchPosition()
        {
            // Reads the world-space position of the launch marker on each call, so the result
            // follows the marker if it moves.
            return improvedPowerUpLaunchLocation.position;
        }
    }
}
