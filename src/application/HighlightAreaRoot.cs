/*
 * Shows a tutorial overlay that highlights a screen rectangle, optionally with a character speech
 * panel, then waits for a tap. Configure stores the data and starts an input-locked routine that
 * animates the highlight onto the rectangle from the data's area provider. Only afterwards does it
 * enable either a whole-screen tap button or a pointing hand. On a screen size change the stored
 * data is used to recompute and reapply the rectangle without animation.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
	public class HighlightAreaRoot : TutorialModalSceneRoot
	{
		public Button wholeScreenButton;
		public HighlightPanel highlightPanel;
		public HighlightHandPanel highlightHandPanel;
		public HighlightCharacterSpeechPanel highlightCharacterSpeechPanel;

		/// <summary>
		/// True only in TapAnywhere mode, where the back button counts as a continue tap.
		/// </summary>
		private bool _shouldContinueOnBackButton;
		/// <summary>
		/// Kept so a screen resize can recompute the rectangle from the same provider.
		/// </summary>
		private Data _lastConfiguredData;

		public override void OnPostConstruct()
		{
			base.OnPostConstruct();

			wholeScreenButton.AddClickListener(HandleContinueButtonClicked);

			_screenService.ScreenSizeChangedSignal.AddListener(HandleScreenSizeChanged);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			// Removes the resize listener added in OnPostConstruct so a destroyed root isn't
			// called back.
			_screenService.ScreenSizeChangedSignal.RemoveListener(HandleScreenSizeChanged);
		}

		public void Configure(Data data)
		{
			_lastConfiguredData = data;

			highlightCharacterSpeechPanel.Configure(data.character, data.speechKey, data.speechLocation);
			StartCoroutine(AnimateHighlightRoutine());
		}

		private IEnumerator AnimateHighlightRoutine()
		{
			// Input stays locked from here until the highlight animation completes.
			var blockToken = _blockInputEngine.LockInput("Highlight animation");

			// Wait for one frame to get the final screen coordinates of the target element.
			yield return null;

			highlightHandPanel.Hide();
			highlightPanel.Reset();

			float fadeInDelay = 0.2f;
			yield return new WaitForSecondsRealtime(fadeInDelay);

			// The rectangle is computed only after the frame wait and the 0.2 s delay, and grows
			// into place over 0.35 s.
			yield return highlightPanel
				.ConfigureAnimated(_lastConfiguredData.HighlightAreaProvider.CalculateRect(), _lastConfiguredData.highlightScale, _lastConfiguredData.highlightShape, 0.35f)
				.WaitForCompletion();

			_blockInputEngine.UnlockInput(blockToken);
			// The tap button or hand appears only once the highlight is in place.
			ConfigureTapAreaAndButtons(_lastConfiguredData);
		}

		public void HandleScreenSizeChanged()
		{
			StartCoroutine(ReconfigureHighlightRoutine());
		}

		private IEnumerator ReconfigureHighlightRoutine()
		{
			yield return null;
			// Unlike the first showing, the resized rectangle is applied instantly.
			highlightPanel.Configure(_lastConfiguredData.HighlightAreaProvider.CalculateRect(), _lastConfiguredData.highlightScale, _lastConfiguredData.highlightShape);
		}

		private void ConfigureTapAreaAndButtons(Data data)
		{
			switch (data.highlightInteractivity)
			{
				case HighlightInteractivity.TapAnywhere :
					wholeScreenButton.gameObject.SetActive(true);
					_shouldContinueOnBackButton = true;
					highlightHandPanel.Hide();
					break;

				case HighlightInteractivity.TapInHighlight :
					// In this mode the whole-screen button is off and the back button neither
					// continues nor reports the press as handled.
					wholeScreenButton.gameObject.SetActive(false);
					_shouldContinueOnBackButton = false;
					highlightHandPanel.Show(data.handRelativePosition, data.handRotation);
					break;

				default :
					throw new UnityException("Unsupported interactivity type: " + data.highlightInteractivity);
			}
		}

		protected override bool HandleBackButton()
		{
			if(_shouldContinueOnBackButton)
			{
				HandleContinueButtonClicked();
			}

			return _shouldContinueOnBackButton;
		}

		/// <summary>
		/// Fluent builder: each Setup method fills some fields and returns the same instance.
		/// highlightInteractivity becomes TapInHighlight only through SetupHand; otherwise it keeps
		/// its default value.
		/// </summary>
		public class Data
		{
			public IHighlightAreaProvider HighlightAreaProvider;
			public float highlightScale;
			public HighlightShape highlightShape;
			public HighlightInteractivity highlightInteractivity;
			public Vector2 handRelativePosition;
			public float handRotation;
			public CharacterType character;
			public string speechKey;
			public CharacterSpeechPanelLocation speechLocation;

			public HighlightAreaRoot.Data SetupHighlightArea(IHighlightAreaProvider HighlightAreaProvider, float highlightScale, HighlightShape highlightShape)
			{
				this.HighlightAreaProvider = HighlightAreaProvider;
				this.highlightScale = highlightScale;
				this.highlightShape = highlightShape;

				return this;
			}

			public HighlightAreaRoot.Data SetupCharacter(CharacterType character, string speechKey, CharacterSpeechPanelLocation speechLocation)
			{
				this.character = character;
				this.speechKey = speechKey;
				this.speechLocation = speechLocation;

				return this;
			}

			public HighlightAreaRoot.Data SetupHand(Vector2 handRelativePosition, float handRotation = 0f)
			{
				highlightInteractivity = HighlightInteractivity.TapInHighlight;
				this.handRelativePosition = handRelativePosition;
				this.handRotation = handRotation;

				return this;
			}

			public HighlightAreaRoot.Data SetupHandInCenter(float handRotation = 0f)
			{
				// Relative position (0.5, 0.5), the centre.
				return SetupHand(new Vector2(0.5f, 0.5f), handRotation);
			}
		}
	}
}
