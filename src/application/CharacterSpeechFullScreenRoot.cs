/*
 * Shows a full-screen tutorial scene where one character slides in and a speech bubble types out
 * localized text page by page. Configure picks and orients the character, sets its voice and
 * splits the text into pages. The open sequence then slides the character in, grows the bubble and
 * starts typing. Each continue tap or back press either finishes the page being typed or moves on,
 * and after the last page it plays an exit animation and dismisses.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using System.Collections;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class CharacterSpeechFullScreenRoot : TutorialModalSceneRoot
	{
		public static int CANVAS_Z_INDEX = 500;
		public struct Data
		{
			public CharacterType characterType;
			public string localizedText;
			public bool isFacingRight;
			public TutorialCharacter.Data tutorialCharacterData;
		}

		public Transform rotationCenter;
		public CharacterSpeechFullScreenCharactersContainer charactersContainer;
		public CharacterSpeechFullScreenSpeechBubble speechBubble;
		public Camera uiCamera;
		public Button ci_skipButton;

		private string _text;
		/// <summary>
		/// Page layout computed for the whole text; each entry gives the first and last character
		/// index of one page.
		/// </summary>
		private TMP_PageInfo[] _pages;
		private int _pageCount;
		private int _currentPageIndex;
		private bool _isRevealingText;
		private Coroutine _currentRoutine;
		private TutorialCharacter _tutorialCharacter;
		/// <summary>
		/// True for every character except the raccoon, whose voice starts without the 0.4 s wait.
		/// </summary>
		private bool _isSpeechSoundDelayed;
		private bool _isDismissing;
		/// <summary>
		/// Set once the exit animation starts, so taps during that 0.3 s tween don't start a second
		/// exit.
		/// </summary>
		private bool _isExiting;

		protected override Sequence CreateOpenSequence()
		{
			var sequence = base.CreateOpenSequence();

			sequence.Insert(0.0f, CreateSlideInAnimation());

			return sequence;
		}

		/// <summary>
		/// _tutorialCharacter, which both the slide-in and the reveal use, is assigned only here,
		/// so this has to run before either of them.
		/// </summary>
		public void Configure(Data data)
		{
			ci_skipButton.gameObject.SetActive(false);
			speechBubble.transform.localScale = Vector2.zero;

			ConfigureDirection(data);
			ConfigureTalkingCharacter(data);
			PrepareTextInfo(data);
		}

		public int GetPageCount()
		{
			return _pageCount;
		}

		private void ConfigureDirection(Data data)
		{
			if(data.isFacingRight == false)
			{
				// Facing left is made by turning the container and bubble 180 degrees about the
				// vertical axis through rotationCenter; the label then turns another 180 degrees
				// locally so its text isn't mirrored.
				charactersContainer.transform.RotateAround(rotationCenter.position, Vector3.up, 180.0f);
				speechBubble.transform.RotateAround(rotationCenter.position, Vector3.up, 180.0f);
				speechBubble.label.transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));
			}
		}

		private void ConfigureTalkingCharacter(Data data)
		{
			// All characters are hidden first so only the chosen one shows.
			charactersContainer.raccoon.gameObject.SetActive(false);
			charactersContainer.bunny.gameObject.SetActive(false);
			charactersContainer.seaLion.gameObject.SetActive(false);
			charactersContainer.pigeon.gameObject.SetActive(false);
			charactersContainer.beaver.gameObject.SetActive(false);
			charactersContainer.poodle.gameObject.SetActive(false);

            TutorialCharacter character = null;
			// A copy of the caller's struct; the voice fields below are filled in on this copy
			// only.
			TutorialCharacter.Data characterData = data.tutorialCharacterData;

			switch(data.characterType)
			{
				case CharacterType.Bunny :
					character = charactersContainer.bunny;
					characterData.characterSoundId = Sounds.Voice.TRADER_TALKING;
					characterData.characterSoundVariations = Sounds.Voice.TRADER_TALKING_VARIATIONS;
					break;

				case CharacterType.Raccoon :
					character = charactersContainer.raccoon;
					characterData.characterSoundId = Sounds.Voice.RACCOON_TALKING;
					characterData.characterSoundVariations = Sounds.Voice.RACCOON_TALKING_VARIATIONS;

					break;

				case CharacterType.SeaLion :
					character = charactersContainer.seaLion;
					characterData.characterSoundId = Sounds.Voice.SEA_LION_TALKING;
					characterData.characterSoundVariations = Sounds.Voice.SEA_LION_TALKING_VARIATIONS;
					break;

				case CharacterType.Simon:
					character = charactersContainer.pigeon;
					characterData.characterSoundId = Sounds.Voice.PIGEON_TALKING;
					characterData.characterSoundVariations = Sounds.Voice.PIGEON_TALKING_VARIATIONS;
					break;

				case CharacterType.Beaver:
					character = charactersContainer.beaver;
					characterData.characterSoundId = Sounds.Voice.BEAVER_TALKING;
					characterData.characterSoundVariations = Sounds.Voice.BEAVER_TALKING_VARIATIONS;
					break;

                case CharacterType.Poodle:
                    character = charactersContainer.poodle;
                    characterData.characterSoundId = Sounds.Voice.POODLE_TALKING;
                    characterData.characterSoundVariations = Sounds.Voice.POODLE_TALKING_VARIATIONS;
                    break;

                default :
					// Any other type, None included, throws after every character has already been
					// hidden.
					throw new UnityException("Showing CharacterSpeechRoot with unsupported type: " + data.characterType);
			}

			// The wrapper is null when no Spine character was loaded; the character object is then
			// shown without being configured.
			if(characterData.characterWrapper != null)
			{
				character.ConfigureWithCharacter(characterData);
			}

			_tutorialCharacter = character;
			_tutorialCharacter.gameObject.SetActive(true);

			// Only the raccoon's voice starts at once; for the others, PlayTalkingSoundRoutine
			// waits 0.4 s first.
			_isSpeechSoundDelayed = data.characterType != CharacterType.Raccoon;
		}

		private void PrepareTextInfo(Data data)
		{
			// Laying out the full text gives the page split; the label is then emptied and hidden
			// until RevealCurrentPage shows the first page.
			var textInfo = speechBubble.label.GetTextInfo(data.localizedText);
			_text = data.localizedText;
			_pages = textInfo.pageInfo;
			_pageCount = textInfo.pageCount;
			_currentPageIndex = 0;

			speechBubble.label.text = string.Empty;
			speechBubble.label.gameObject.SetActive(false);
		}

		private IEnumerator RevealCurrentPage()
		{
			speechBubble.label.gameObject.SetActive(true);
			_tutorialCharacter.PlayTalkIntroAnimation(_isSpeechSoundDelayed);

			_isRevealingText = true;

			var currentPageInfo = _pages[_currentPageIndex];
			// Page bounds are inclusive: a page from index 40 to 79 is 79 - 40 + 1 = 40 characters
			// long.
			int currentPageTextLength = currentPageInfo.lastCharacterIndex - currentPageInfo.firstCharacterIndex + 1;
			string currentPageText = _text.Substring(currentPageInfo.firstCharacterIndex, currentPageTextLength);
			speechBubble.label.text = currentPageText;
			// Forces a layout pass so characterCount below counts the new page, not the previous
			// text.
			speechBubble.label.ForceMeshUpdate();

			int totalVisibleCharacters = speechBubble.label.textInfo.characterCount;
			int counter = 0;
			speechBubble.label.maxVisibleCharacters = counter;
			// One more character appears every 0.028 s of real time, unaffected by time scale; a
			// 100-character page takes about 2.8 s.
			var waitInstruction = new ReusableWaitForSecondsRealtime(0.028f);

			while (true)
			{
				yield return waitInstruction;

				counter += 1;
				// The clamp keeps the counter within the page; an empty page ends after a single
				// wait.
				counter = Mathf.Clamp(counter, 0, totalVisibleCharacters);
				speechBubble.label.maxVisibleCharacters = counter;

				if(counter >= totalVisibleCharacters)
				{
					break;
				}
			}

			_isRevealingText = false;
		}

		private Sequence CreateSlideInAnimation()
		{
			float localCharacterX = _tutorialCharacter.transform.localPosition.x;
			// Remembers the resting x, moves the character 3000 units left, then tweens it back in
			// 0.3 s; the bubble grows from 0.35 s and typing starts once both finish.
			_tutorialCharacter.transform.localPosition -= new Vector3(3000.0f, 0.0f, 0.0f);

			var sequence = TweenFactory.UISequence().SetAutoKill().SetRecyclable();
			sequence.Insert(0.00f, _tutorialCharacter.transform.DOLocalMoveX(localCharacterX, 0.30f).SetEase(Ease.OutQuad));
			sequence.Insert(0.35f, speechBubble.transform.DOScale(1.0f, 0.30f).SetEase(Ease.OutBack));
			sequence.AppendCallback(() => { _currentRoutine = StartCoroutine(RevealCurrentPage()); });

			return sequence;
		}

		protected override void HandleContinueButtonClicked()
		{
			// The first tap while typing completes the page; a tap after that advances or exits.
			if(_isRevealingText)
			{
				RevealCurrentPageImmediately();
			}
			else
			{
				StartCoroutine(RevealNextPageOrDismiss());
			}
		}

		private void RevealCurrentPageImmediately()
		{
			_isRevealingText = false;
			if(_currentRoutine != null)
			{
				StopCoroutine(_currentRoutine);
			}
			speechBubble.label.maxVisibleCharacters = speechBubble.label.textInfo.characterCount;
		}

		private IEnumerator RevealNextPageOrDismiss()
		{
			bool lastPageFinished = _currentPageIndex == _pageCount - 1;

			if(lastPageFinished)
			{
				if(_isExiting)
				{
					yield break;
				}
				_isExiting = true;

				// The bubble shrinks and the character slides to x = -3500 together over 0.3 s;
				// Dismiss runs only after the tween completes.
				yield return TweenFactory.UISequence().SetAutoKill().SetRecyclable()
					.Insert(0.00f, speechBubble.transform.DOScale(0.0f, 0.30f))
					.Insert(0.00f, _tutorialCharacter.transform.DOLocalMoveX
					(
						-3500.0f,
						0.30f
					).SetEase(Ease.InQuad))
					.WaitForCompletion();

				Dismiss();

				_isDismissing = true;
			}
			else
			{
				if (_currentRoutine != null)
				{
					StopCoroutine(_currentRoutine);
				}
				_currentPageIndex++;
				_currentRoutine = StartCoroutine(RevealCurrentPage());
			}
		}

		/// <summary>
		/// Back acts as a continue tap and returns whether Dismiss has already been called; an exit
		/// it starts now finishes 0.3 s later.
		/// </summary>
		protected override bool HandleBackButton()
		{
			HandleContinueButtonClicked();
			return _isDismissing;
		}
	}
}
