/*
 * Outro variant of the pigeon ship cutscene, using the outro path with no setup. Simon speaks the
 * outro line with the talk_02 animation, and the ship flies away while the camera pans.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class ShowPigeonShipOutroCommand : ShowPigeonShipCommand
    {
        protected override PigeonShipPath GetPigeonShipPath(PigeonShipGizmos pigeonShipGizmos)
        {
            return pigeonShipGizmos.pigeonShipOutroPath;
        }

        protected override Coroutine RunCharacterSpeechRoutine()
        {
            return StartCoroutine(CharacterSpeechRoutine());
        }
        
        private IEnumerator CharacterSpeechRoutine()
        {
            yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(CharacterType.Simon, 
                L.Format(LocaKeys.TUTORIAL_speech_city_outro_2), 
                new TutorialCharacter.Data
                {
                    TalkAnimationOverrideId = "talk_02"
                });
        }
        
        protected override Coroutine RunPigeonShipEndAnimation(PigeonShipRoot pigeonShipRoot, PigeonShipPath pigeonShipPath)
        {
            return StartCoroutine(PigeonShipEndAnimation(pigeonShipRoot, pigeonShipPath));
        }
        
        /// <summary>
        /// Static because it only forwards to the root's fly-away routine.
        /// </summary>
        private static IEnumerator PigeonShipEndAnimation(PigeonShipRoot pigeonShipRoot, PigeonShipPath pigeonShipPath)
        {
            yield return pigeonShipRoot.FlyAwayAndPanCamera(pigeonShipPath);
        }
        
        /// <summary>
        /// Does nothing, so the loaded pigeon ship root is used without any monument being
        /// prepared.
        /// </summary>
        protected override void Setup(PigeonShipRoot pigeonShipRoot)
        {
            
        }
    }
}
