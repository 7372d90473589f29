/*
 * Quit-confirmation modal that lists what the player would lose: competition resources, a coffee
 * rush, doubled coins and doubled resources. Each row is shown only when its risk is present. The
 * open animation staggers the visible rows in. Configure must run before the open sequence is
 * built, because the stagger reads each row's active state. OK dismisses with Ok. Cancel, Close
 * and the back button dismiss with Cancel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class GameplayConfirmQuitDialogRoot : AnimatedModalSceneRoot
    {
        [Header("Competition")]
        public CanvasGroup competitionContainer;

        public Image competitionResourceIcon;
        public TextMeshProUGUI competitionResourceAmount;


        [Header("Coffee Rush")]
        public CanvasGroup coffeeRushContainer;

        public CoffeeRushDescriptionConfig coffeeRushDescriptionConfig;
        public Image coffeeRushIcon;


        [Header("Coins")]
        public CanvasGroup coinsContainer;

        public TextMeshProUGUI coinsAmount;


        [Header("Resources")]
        public CanvasGroup resourcesContainer;

        public ResourceListPanel resourceListPanel;
        public ResourceDescriptionConfig resourceDescriptionConfig;


        [Header("Buttons")]
        public Button okButton;
        public Button cancelButton;
        public Button closeButton;

        [Inject]
        protected TimedEventsContentModel _timedEventsContentModel;

        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected ConfigService _configService;


        public void Configure (bool isRiskingCoffeeRush, int riskedCompetitionResourceAmount, int riskedDoubleCoins, ResourceCollection riskedDoubleResources)
        {
            ConfigureCoffeeRush(isRiskingCoffeeRush);
            ConfigureCompetition(riskedCompetitionResourceAmount);
            ConfigureDoubleCoins(riskedDoubleCoins);
            ConfigureDoubleResources(riskedDoubleResources);

            okButton.AddClickListener(HandleOkButton);
            cancelButton.AddClickListener(HandleCancelButton);
            closeButton.AddClickListener(HandleCancelButton);
        }

        protected override Sequence CreateOpenSequence ()
        {
            var sequence = base.CreateOpenSequence();

            // Counts visible rows, so each one starts 0.1 s after the previous with no gaps.
            // Example: competition hidden and the other three shown gives starts at 0.1, 0.2 and
            // 0.3 s.
            var row = 0;
            if (competitionContainer.gameObject.activeSelf)
            {
                sequence.Insert(0.1f + row * 0.1f, competitionContainer.DOFade(0f, 0.2f).From());
                // From(true) makes the move relative, so the row slides in from 50 units right of
                // its laid-out position while fading in from alpha 0.
                sequence.Insert(0.1f + row * 0.1f, competitionContainer.transform.DOLocalMoveX(50, 0.2f).From(true));
                row++;

            }

            if (coffeeRushContainer.gameObject.activeSelf)
            {
                sequence.Insert(0.1f + row * 0.1f, coffeeRushContainer.DOFade(0f, 0.2f).From());
                sequence.Insert(0.1f + row * 0.1f, coffeeRushContainer.transform.DOLocalMoveX(50, 0.2f).From(true));
                row++;
            }

            if (coinsContainer.gameObject.activeSelf)
            {
                sequence.Insert(0.1f + row * 0.1f, coinsContainer.DOFade(0f, 0.2f).From());
                sequence.Insert(0.1f + row * 0.1f, coinsContainer.transform.DOLocalMoveX(50, 0.2f).From(true));
                row++;
            }

            if (resourcesContainer.gameObject.activeSelf)
            {
                sequence.Insert(0.1f + row * 0.1f, resourcesContainer.DOFade(0f, 0.2f).From());
                sequence.Insert(0.1f + row * 0.1f, resourcesContainer.transform.DOLocalMoveX(50, 0.2f).From(true));
            }


            return sequence;
        }

        /// <summary>
        /// The back button is treated like Cancel.
        /// </summary>
        protected override bool HandleBackButton ()
        {
            this.Dismiss(DefaultModalUserAction.Cancel);
            return true;
        }

        private void ConfigureCoffeeRush (bool isRiskingCoffeeRush)
        {
            // The tier icon below is computed even when this row is hidden.
            coffeeRushContainer.gameObject.SetActive(isRiskingCoffeeRush);
            // The coffee tier is derived from the number of coffee-rush levels the player has
            // beaten.
            var tier = _configService.GetConfig<CoffeeRushConfig>().GetCoffeeTier(_userDataModel.GetProgress().GetCoffeeRushProgress().GetCoffeRushBeatenLevels());
            var icons = this.coffeeRushDescriptionConfig.GetCoffeeRushIcons(tier);
            this.coffeeRushIcon.sprite = icons.defaultIcon;
        }

        private void ConfigureCompetition (int riskedCompetitionResourceAmount)
        {
            // Zero or a negative amount hides the row.
            var risksCompetitionResources = riskedCompetitionResourceAmount > 0;
            competitionContainer.gameObject.SetActive(risksCompetitionResources);
            if (risksCompetitionResources)
            {
                if (_timedEventsContentModel.IsGeneralCompetitionContentAvailable())
                {
                    var content = _timedEventsContentModel.GetGeneralCompetitionContent();
                    competitionResourceIcon.sprite = content.resourceSprite;
                }
                else
                {
                    // Without general competition content there is no sprite, so the icon is
                    // hidden but the amount is still shown.
                    competitionResourceIcon.enabled = false;
                }

                competitionResourceAmount.text = L.FormatNumber(riskedCompetitionResourceAmount);
            }
        }

        private void ConfigureDoubleCoins (int riskedDoubleCoins)
        {
            var isRisking = riskedDoubleCoins > 0;

            this.coinsContainer.gameObject.SetActive(isRisking);
            if (isRisking)
            {
                this.coinsAmount.text = L.FormatNumber(riskedDoubleCoins);
            }
        }

        private void ConfigureDoubleResources (ResourceCollection riskedDoubleResources)
        {
            // Double resources are at risk only when the collection holds at least one resource.
            var isRisking = !riskedDoubleResources.IsEmpty();

            this.resourcesContainer.gameObject.SetActive(isRisking);
            if (isRisking)
            {
                // Fills the panel from the risked collection, using the description config for
                // each resource's presentation.
                resourceListPanel.UpdateWithResources(riskedDoubleResources, resourceDescriptionConfig, false);
            }
        }

        private void HandleOkButton ()
        {
            this.Dismiss(DefaultModalUserAction.Ok);
        }

        private void HandleCancelButton ()
        {
            this.Dismiss(DefaultModalUserAction.Cancel);
        }
    }
}
