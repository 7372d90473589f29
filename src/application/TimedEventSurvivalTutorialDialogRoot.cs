/*
 * Runs the two-page survival event tutorial dialog. Configure sets the stage, the theme config and
 * the first description. Opening the dialog then starts a coroutine that loads the animation scene
 * and moves its animation into the video container. The coroutine walks the player through a win
 * clip, a Next button, a lose clip and an Okay button that dismisses the dialog. Each step waits
 * on tweens, realtime delays or button flags before moving on.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class TimedEventSurvivalTutorialDialogRoot : AnimatedModalSceneRoot
    {
        //! Fields
        public Button okayButton;

        public Button nextButton;

        public TextMeshProUGUI hardModeLabel;

        public TextMeshProUGUI descriptionLabel;

        public Transform tutorialVideoContainer;

        [HeaderAttribute("Animation")]
        public CanvasGroup okayButtonGroup;

        public CanvasGroup nextButtonGroup;

        public CanvasGroup tutorialVideoFrame;

        [Inject]
        protected ContentService _contentService;

        private TimedEventSurvivalThemeDescriptionConfig _survivalThemeDescriptionConfig;
        private TimedEventConstants.SurvivalStage _stage;
        private bool _isNextButtonPressed;

        //! API
        public void Configure(TimedEventSurvivalThemeDescriptionConfig survivalThemeDescriptionConfig, TimedEventConstants.SurvivalStage stage)
        {
            _survivalThemeDescriptionConfig = survivalThemeDescriptionConfig;
            _stage = stage;
            hardModeLabel.gameObject.SetActive(_stage == TimedEventConstants.SurvivalStage.Stage2);
            UpdateDescriptionForFirstPage();
        }

        //! Private

        private void UpdateDescriptionForFirstPage()
        {
            switch (_stage)
            {
                case TimedEventConstants.SurvivalStage.Stage1:
                // Default shares the Stage1 branch, so any unexpected stage shows the easy text.
                default:
                    descriptionLabel.text = L.Format(LocaKeys.EVENT_survival_tutorial_easy_description_1);
                    break;
                case TimedEventConstants.SurvivalStage.Stage2:
                    descriptionLabel.text = L.Format(LocaKeys.EVENT_survival_tutorial_hard_description_1);
                    break;
            }
        }

        private void UpdateDescriptionForSecondPage()
        {
            switch (_stage)
            {
                case TimedEventConstants.SurvivalStage.Stage1:
                default:
                    descriptionLabel.text = L.Format(LocaKeys.EVENT_survival_tutorial_easy_description_2);
                    break;
                case TimedEventConstants.SurvivalStage.Stage2:
                    descriptionLabel.text = L.Format(LocaKeys.EVENT_survival_tutorial_hard_description_2);
                    break;
            }
        }

        //! AnimatedModalSceneRoot
        protected override bool HandleBackButton()
        {
            // Ignore
            return false;
        }

        protected override void HandleAwake()
        {
            base.HandleAwake();
            // Buttons start hidden and the video frame transparent; the flow reveals them one at a
            // time.
            nextButtonGroup.gameObject.SetActive(false);
            okayButtonGroup.gameObject.SetActive(false);
            tutorialVideoFrame.alpha = 0;
        }

        protected override Sequence CreateOpenSequence()
        {
            return base.CreateOpenSequence()
                .InsertCallback(0, StartDialogFlowRoutine);
        }

        void StartDialogFlowRoutine()
        {
            StartCoroutine(DialogFlowRoutine());
        }

        IEnumerator DialogFlowRoutine()
        {
            //! Load Animation Scene
            var loadSceneOperation = _contentService.GetTimedEventContentLoader().LoadSurvivalTutorialAnimationScene();
            yield return loadSceneOperation.Await();

            TimedEventSurvivalTutorialAnimationRoot sceneRoot = loadSceneOperation.GetResult();
            Sprite animationBackgroundSprite = _survivalThemeDescriptionConfig.GetBackgroundSpriteForStage(_stage);
            TimedEventSurvivalTutorialAnimationBehaviour tutorialAnimation = sceneRoot.animationBehaviour;
            // Reparenting comes before the Destroy so the animation lives on under
            // tutorialVideoContainer when the loaded root object is removed.
            tutorialAnimation.SetupAndReparentAnimation(tutorialVideoContainer, animationBackgroundSprite);
            Destroy(sceneRoot.gameObject);

            //! Reveal and play DialogPage1
            tutorialAnimation.PlayHowToWinAnimation(_stage);
            // Not awaited: the frame fades in and slides in from 200 units right of its place
            // while the 1.5 s realtime wait runs.
            TweenFactory.UISequence()
                .Join(tutorialVideoFrame.DOFade(1.0f, 0.3f))
                .Join(tutorialVideoFrame.transform.DOLocalMoveX(200f, 0.3f).From(true));

            //! Show next button
            yield return new WaitForSecondsRealtime(1.5f);
            // The flag set here is the only way past the wait below, apart from
            // CI_SetNextButtonPressed.
            nextButton.AddClickListener(() => { _isNextButtonPressed = true; });
            nextButtonGroup.gameObject.SetActive(true);
            yield return TweenFactory.UISequence()
                .Insert(0, nextButtonGroup.DOFade(0, 0.3f).From())
                .Insert(0, nextButtonGroup.transform.DOLocalMoveY(-200f, 0.3f).From(true))
                .WaitForCompletion();

            //! Dismiss DialogPage1 and change description
            while (!_isNextButtonPressed)
                yield return null;
            yield return TweenFactory.UISequence()
                .Insert(0, nextButtonGroup.DOFade(0.0f,0.3f))
                .Insert(0, nextButtonGroup.transform.DOLocalMoveY(-200f, 0.3f).SetRelative())
                .Insert(0, tutorialVideoFrame.DOFade(0.0f, 0.3f))
                .Insert(0, tutorialVideoFrame.transform.DOLocalMoveX(-200f, 0.3f).SetRelative())
                .Insert(0, DOTween.To(() => descriptionLabel.alpha, (a) => descriptionLabel.alpha = a, 0f, 0.3f))
                .WaitForCompletion();

            //! Play DialogPage2
            tutorialAnimation.PlayHowToLoseAnimation(_stage);
            // The frame was left at its place minus 200. Adding 400 puts it 200 to the right, and
            // the relative -200 tween brings it home, so a frame at x 0 goes 0, -200, 200, 0.
            tutorialVideoFrame.transform.localPosition = tutorialVideoFrame.transform.localPosition + new Vector3(400f, 0, 0);
            // The text is swapped while the label is fully transparent, then faded back in.
            UpdateDescriptionForSecondPage();
            yield return TweenFactory.UISequence()
                .Insert(0, tutorialVideoFrame.transform.DOLocalMoveX(-200f, 0.3f).SetRelative())
                .Insert(0, tutorialVideoFrame.DOFade(1.0f, 0.3f))
                .Insert(0, DOTween.To(() => descriptionLabel.alpha, (a) => descriptionLabel.alpha = a, 1f, 0.3f))
                .WaitForCompletion();

            //! Exchange nextButton for okayButton and dismiss
            yield return new WaitForSecondsRealtime(1.5f);
            nextButtonGroup.gameObject.SetActive(false);
            bool isOkayButtonPressed = false;
            // A local flag, so each run of the flow waits on its own Okay press.
            okayButton.AddClickListener(() => { isOkayButtonPressed = true; });
            okayButtonGroup.gameObject.SetActive(true);
            yield return TweenFactory.UISequence()
                .Insert(0, okayButtonGroup.DOFade(0, 0.3f).From())
                .Insert(0, okayButtonGroup.transform.DOLocalMoveY(-200f, 0.3f).From(true))
                .WaitForCompletion();

            //! Wait for user input
            while (!isOkayButtonPressed)
                yield return null;
            Dismiss();
        }

        /// <summary>
        /// The attribute drops calls to this method unless SPIRIT_BUBBLES_CI is defined where they
        /// are compiled; it lets a test skip waiting for a real Next tap.
        /// </summary>
        [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_SetNextButtonPressed()
        {
            _isNextButtonPressed = true;
        }
    }
}
