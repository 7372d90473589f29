/*
 * Intro variant of the pigeon ship cutscene, using the intro path. It hides the city's first
 * monument and gives its sprite renderer to the ship. Simon then speaks the intro line, and the
 * ship carries the monument away. Funnel steps are tracked at setup, before the speech and after
 * the pick-up.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;
using Object = UnityEngine.Object;

namespace fenlevio.city
{
    public class ShowPigeonShipIntroCommand : ShowPigeonShipCommand
    {
        [Inject]
        protected CityModel _cityModel;
        
        protected override PigeonShipPath GetPigeonShipPath(PigeonShipGizmos pigeonShipGizmos)
        {
            return pigeonShipGizmos.pigeonShipIntroPath;
        }

        protected override void Setup(PigeonShipRoot pigeonShipRoot)
        {
            CityConfig cityConfig = _cityModel.GetCityConfig();
            // Takes monuments[0], so the city config must list at least one monument.
            MonumentNodeConfig firstMonumentNodeConfig = cityConfig.monuments[0];
            // Turns off the monument's own visuals and hands its sprite renderer to the pigeon
            // ship root.
            SpriteRenderer monumentRenderer = _cityEngine.DisableBuildingNodeVisuals(firstMonumentNodeConfig.path);
            pigeonShipRoot.SetupMonument(monumentRenderer);
            
            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.pigeon_incoming);
        }
        
        protected override Coroutine RunCharacterSpeechRoutine()
        {
            return StartCoroutine(CharacterSpeechRoutine());
        }
        
        private IEnumerator CharacterSpeechRoutine()
        {
            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.simon_threat_tap);
            yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(CharacterType.Simon, 
                L.Format(LocaKeys.TUTORIAL_speech_intro_2), 
                new TutorialCharacter.Data{
                TalkAnimationOverrideId = "first story line"
            });
        }
        
        protected override Coroutine RunPigeonShipEndAnimation(PigeonShipRoot pigeonShipRoot, PigeonShipPath pigeonShipPath)
        {
            return StartCoroutine(PigeonShipEndAnimation(pigeonShipRoot, pigeonShipPath));
        }

        private IEnumerator PigeonShipEndAnimation(PigeonShipRoot pigeonShipRoot, PigeonShipPath pigeonShipPath)
        {
            yield return pigeonShipRoot.PickUpMonumentAndFlyAway(pigeonShipPath);
            // Tracked only after the pick-up and fly-away animation has finished.
            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.pigeon_stealing_monument);
        }
    }
}
