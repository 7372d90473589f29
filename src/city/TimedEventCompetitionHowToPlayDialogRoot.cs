/*
 * Plays a three-step how-to-play tutorial for a competition event, in one of two variants chosen
 * by the Tutorial value. Configure stores the event and variant, builds a paused stagger animation
 * for the steps, sets the header and wires the OK button. It has to run before opening: the open
 * sequence fires a callback at time zero that loads the theme and reads that stored state. The
 * callback then fills the step sprites and texts for the variant and plays the paused animation.
 * OK dismisses with the default user action.
 */
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class TimedEventCompetitionHowToPlayDialogRoot : AnimatedModalSceneRoot
    {
        /// <summary>
        /// None has no content of its own; the loader only logs a warning for it and still plays
        /// the step animation with whatever sprites and texts are already set.
        /// </summary>
        public enum Tutorial
        { 
            None,
            HowToCompete,
            HowToCollect
        }

        public TextMeshProUGUI headerLabel;
        public TextMeshProUGUI buttonLabel;
        public CanvasGroup okButtonGroup;

        [Header("Step Badge")]
        public Image stepBadge1;
        public Image stepBadge2;
        public Image stepBadge3;

        [Header("Step Image")]
        public Image stepImage1;
        public Image stepImage2;
        public Image stepImage3;

        [Header("Step Label")]
        public TextMeshProUGUI stepImage1Label;
        public TextMeshProUGUI stepImage2Label;
        public TextMeshProUGUI stepImage3Label;

        public Button okButton;

        [Inject]
        protected ContentService _contentService;

        private CompetitionTimedEvent _timedEvent;
        private Tutorial _tutorial;
        /// <summary>
        /// Built paused in Configure and played only after theme assets load, so the steps do not
        /// animate before their sprites and labels are filled.
        /// </summary>
        private Sequence _tutorialSequence;

        public void Configure(CompetitionTimedEvent timedEvent, Tutorial tutorial)
        {
            _timedEvent = timedEvent;
            _tutorial = tutorial;

            _tutorialSequence = TweenFactory.UISequence().Pause();

            // Each step's badge pops in, its image slides in from 100 units to the right while
            // fading in, and its label follows 0.1 seconds later; steps start 0.5 seconds apart.
            _tutorialSequence.Insert(0.0f, stepBadge1.transform.DOScale(0f, 0.2f).From().SetEase(Ease.OutBack));
            _tutorialSequence.Insert(0.0f, stepImage1.transform.DOLocalMoveX(100f, 0.3f).From(true));
            _tutorialSequence.Insert(0.0f, stepImage1.DOFade(0f, 0.3f).From());

            _tutorialSequence.Insert(0.10f, stepImage1Label.transform.DOLocalMoveX(100f, 0.3f).From(true));
            _tutorialSequence.Insert(0.10f, DOTween.To(() => stepImage1Label.alpha, (a) => stepImage1Label.alpha = a, 0f, 0.3f).From());

            _tutorialSequence.Insert(0.50f, stepBadge2.transform.DOScale(0f, 0.2f).From().SetEase(Ease.OutBack));
            _tutorialSequence.Insert(0.50f, stepImage2.transform.DOLocalMoveX(100f, 0.3f).From(true));
            _tutorialSequence.Insert(0.50f, stepImage2.DOFade(0f, 0.3f).From());

            _tutorialSequence.Insert(0.60f, stepImage2Label.transform.DOLocalMoveX(100f, 0.3f).From(true));
            _tutorialSequence.Insert(0.60f, DOTween.To(() => stepImage2Label.alpha, (a) => stepImage2Label.alpha = a, 0f, 0.3f).From());

            _tutorialSequence.Insert(1.0f, stepBadge3.transform.DOScale(0f, 0.2f).From().SetEase(Ease.OutBack));
            _tutorialSequence.Insert(1.0f, stepImage3.transform.DOLocalMoveX(100f, 0.3f).From(true));
            _tutorialSequence.Insert(1.0f, stepImage3.DOFade(0f, 0.3f).From());

            // The last label starts at 1.10 and lasts 0.3, so the whole sequence runs 1.40 seconds
            // once played.
            _tutorialSequence.Insert(1.10f, stepImage3Label.transform.DOLocalMoveX(100f, 0.3f).From(true));
            _tutorialSequence.Insert(1.10f, DOTween.To(() => stepImage3Label.alpha, (a) => stepImage3Label.alpha = a, 0f, 0.3f).From());

            headerLabel.text = LocalizationHelpers.GetTimedEventPreviewTitle(_timedEvent.Type, _timedEvent.config.contentId);

            okButton.AddClickListener(HandleOkButton);
        }

        private void HandleOkButton()
        {
            Dismiss();
        }

        protected override Sequence CreateOpenSequence()
        {
            var sequence = base.CreateOpenSequence();

            // The OK button fades in over 0.1 seconds while rising from 500 units below with an
            // overshoot.
            sequence.Insert(0.2f, okButtonGroup.DOFade(0f, 0.1f).From());
            sequence.Insert(0.2f, okButtonGroup.transform.DOLocalMoveY(-500f, 0.3f).From(true).SetEase(Ease.OutBack));

            // Fired at the start of the open animation so the theme load runs alongside it rather
            // than after it.
            sequence.InsertCallback(0.0f, LoadAssetsAndStartTutorialSequence);

            return sequence;
        }

        private void LoadAssetsAndStartTutorialSequence()
        {
            StartCoroutine(LoadAssetsAndStartTutorialSequenceRoutine());
        }

        private IEnumerator LoadAssetsAndStartTutorialSequenceRoutine()
        {
            var loadThemeOperation = _contentService
                .GetTimedEventContentLoader()
                .LoadCompetitionThemeDescriptionConfig(_timedEvent.config.contentId);

            yield return loadThemeOperation.Await();

            var themeDescriptionConfig = loadThemeOperation.GetResult();

            // Both variants use tutorialCollectResource, as the first step of HowToCompete and the
            // last of HowToCollect.
            if (_tutorial == Tutorial.HowToCompete)
            {
                stepImage1.sprite = themeDescriptionConfig.tutorialCollectResource;
                stepImage2.sprite = themeDescriptionConfig.tutorialCompete;
                stepImage3.sprite = themeDescriptionConfig.tutorialGetReward;

                stepImage1Label.text = L.Format(LocaKeys.EVENT_competition_powerup_tutorial_tournament_step1);
                stepImage2Label.text = L.Format(LocaKeys.EVENT_competition_powerup_tutorial_tournament_step2);
                stepImage3Label.text = L.Format(LocaKeys.EVENT_competition_powerup_tutorial_tournament_step3);
                buttonLabel.text = L.Format(LocaKeys.EVENT_competition_powerup_tutorial_tournament_button);
            }
            else if (_tutorial == Tutorial.HowToCollect)
            {
                stepImage1.sprite = themeDescriptionConfig.tutorialChargePowerup;
                stepImage2.sprite = themeDescriptionConfig.tutorialCollectPowerup;
                stepImage3.sprite = themeDescriptionConfig.tutorialCollectResource;

                stepImage1Label.text = L.Format(LocaKeys.EVENT_competition_powerup_tutorial_collect_step1);
                stepImage2Label.text = L.Format(LocaKeys.EVENT_competition_powerup_tutorial_collect_step2);
                stepImage3Label.text = L.Format(LocaKeys.EVENT_competition_powerup_tutorial_collect_step3);
                buttonLabel.text = L.Format(LocaKeys.EVENT_competition_powerup_tutorial_collect_button);
            }
            else
            {
                SBDebug.LogWarning("Invalid tutorial type for competition tutorial dialog", _tutorial.ToString());
            }

            // Reached for every variant, including the warning branch.
            _tutorialSequence.Play();
        }
    }
}
