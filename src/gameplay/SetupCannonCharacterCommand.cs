/*
 * Loads the gameplay Spine character asynchronously, optionally dresses it in the player's saved
 * hat, then gives it to the cannon engine. Each load is awaited inside the coroutine before its
 * result is read, and the engine receives the character whether or not a hat was applied.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.gameplay
{
    public class SetupCannonCharacterCommand : BaseAsyncCommand
    {
        [Inject]
        protected ContentService _contentService;
        [Inject]
        protected ICannonEngine _cannonEngine;
        [Inject]
        protected UserDataModel _userDataModel;
        [Inject]
        protected FeatureFlags _featureFlags;

        public Coroutine ExecuteAsync()
        {
            return _coroutineRunner.StartRoutine(Run());
        }
        
        IEnumerator Run()
        {
            var characterLoadOperation = _contentService.GetGeneralContentLoader().LoadSpineCharacterOperation("Raccoon", "RaccoonGameplay");
            yield return characterLoadOperation.Await();

            var character = characterLoadOperation.GetResult();

            if (_featureFlags.characterCustomization)
            {
                string hatId = _userDataModel.GetProgress().GetCustomizationProgress().GetCurrentUsedHatId();
                // An unsupported saved hat is cleared from the player's progress and treated as no
                // hat, so later runs no longer find it saved.
                if (!CharacterCustomizationLocalizationHelper.IsHatSupported(hatId))
                {
                    _userDataModel.ModifyProgress(new SetCurrentlyUsedHatTransaction(null));
                    hatId = null;
                }

                if (!string.IsNullOrEmpty(hatId))
                {
                    var hatLoadOperation = _contentService.GetCharacterCustomizationContentLoader().LoadHatDescriptionConfig(hatId);

                    yield return hatLoadOperation.Await();

                    var hatConfig = hatLoadOperation.GetResult();

                    // A missing hat config leaves the character without a hat; whenever a hat is
                    // applied, SetUp is called on the customization component before ConfigureHat.
                    if (hatConfig != null)
                    {
                        SpineCharacterCustomization spineCustomization = character.GetComponent<SpineCharacterCustomization>();
                        spineCustomization.SetUp();
                        spineCustomization.ConfigureHat(hatConfig);
                    }
                }
            }

            _cannonEngine.SetupCannonCharacter(character);
        }
    }
}
