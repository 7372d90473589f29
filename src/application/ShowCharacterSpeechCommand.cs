/*
 * Opens the full-screen character speech scene. It first loads the character's Spine speech prefab
 * with input locked, then shows the modal and configures it with the text, facing and loaded
 * character. Callers can yield on the returned coroutine to wait for the whole sequence.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay;
using System.Collections.Generic;
using DG.Tweening;
using fenlevio.application;
using System;

namespace fenlevio.application
{
	public class ShowCharacterSpeechCommand : BaseAsyncCommand
	{
		[Inject]
		protected ContentService _contentService;

		[Inject]
		protected ICharacterDescriptionsConfig _characterDescriptionsConfig;

		[Inject]
		protected IBlockInputEngine _blockInputEngine;

		public Coroutine ExecuteAsync(CharacterType characterType,
									  string localizedText,
									  TutorialCharacter.Data characterData = default(TutorialCharacter.Data),
									  bool isFacingRight = true)
		{
			return StartCoroutine(Run(characterType, localizedText, characterData, isFacingRight));
		}

		private IEnumerator Run(CharacterType characterType,
								string localizedText,
								TutorialCharacter.Data characterData,
								bool isFacingRight)
		{
			var blockToken = _blockInputEngine.LockInput("loading character asset bundle");
			string characterId = _characterDescriptionsConfig.GetDescriptionForType(characterType).tutorialSpeechSpineCharacterId;
			// An empty id skips loading and leaves the wrapper as the caller passed it, null by
			// default, so the scene won't configure the character.
			if(!string.IsNullOrEmpty(characterId))
			{
				// The prefab id always ends in Speech: an id Foo gives FooSpeech, and FooSpeech is
				// kept as it is.
				string prefabId = characterId.EndsWith("Speech") ? characterId : characterId + "Speech";
				var characterLoadOperation = _contentService.GetGeneralContentLoader().LoadSpineCharacterOperation(characterId, prefabId);
				yield return characterLoadOperation.Await();
				// characterData is this routine's own copy of the struct; the loaded wrapper
				// reaches the scene through it.
				characterData.characterWrapper = characterLoadOperation.GetResult();
			}
			_blockInputEngine.UnlockInput(blockToken);

			yield return _commandFactory.Get<ShowModalDialogCommand<CharacterSpeechFullScreenRoot>>()
				.ExecuteAsync(root =>
				{
					var configurationData = new CharacterSpeechFullScreenRoot.Data
					{
						characterType = characterType,
						localizedText = localizedText,
						isFacingRight = isFacingRight,
						tutorialCharacterData = characterData
					};

					root.Configure(configurationData);

					int zIndex = CharacterSpeechFullScreenRoot.CANVAS_Z_INDEX;
					root.SetZIndex(zIndex);
				});
		}
	}
}
