/*
 * Runs the overlay dialog that shows how many extra-shot packages the player owns and offers to
 * use one or to quit. Configure stores the start parameters that the quit confirmation passes on,
 * binds both buttons and writes the owned amount into the label. Using a package dismisses with
 * Ok, and a confirmed quit resolves the life at risk and dismisses with Cancel. The four sequence
 * methods give the panel its open, close, suspend and resume animations.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class GameplayExtraShotsInventoryDialogRoot : AnimatedModalSceneRoot
    {
        [Inject]
        protected CommandFactory _commandFactory;

        public Button closeButton;
        public Button usePackageButton;
        public GameObject packageContainer;
        public TextMeshProUGUI label;
        public TextMeshProUGUI amountLabel;

        private GameplayStartParameters _gameplayStartParameters;

        public void Configure(GameplayStartParameters gameplayParameters,
            IExtraShotsInventoryReadonly extraShotsInventory)
        {
            _gameplayStartParameters = gameplayParameters;

            // Buttons are bound here rather than in a lifecycle hook, so they respond only after
            // Configure has run.
            closeButton.AddClickListener(HandleCloseButton);
            usePackageButton.AddClickListener(HandleUsePackage);

            // The count is first formatted as a localized number and then inserted into the
            // GENERAL_x_label text.
            var extraShotsAmount = extraShotsInventory.GetExtraShotsPackages();
            var textLabel = L.FormatNumber(extraShotsAmount);
            amountLabel.text = L.Format(LocaKeys.GENERAL_x_label, textLabel);
        }

        public override ModalSceneType ModalSceneType
        {
            get { return ModalSceneType.Overlay; }
        }

        protected override bool HandleBackButton()
        {
            // The back press always counts as handled and leads to the same quit confirmation as
            // the close button; this dialog has no tutorial exception.
            HandleCloseButton();
            return true;
        }

        private void HandleUsePackage()
        {
            // This only dismisses with Ok; no inventory change is made in this class.
            Dismiss(DefaultModalUserAction.Ok);
        }

        private void HandleCloseButton()
        {
            StartCoroutine(QuitRoutine());
        }

        private System.Collections.IEnumerator QuitRoutine()
        {
            ConfirmGameplayQuitCommand command = _commandFactory.Get<ConfirmGameplayQuitCommand>();
            yield return command.ExecuteAsync(_gameplayStartParameters);

            // Declining the confirmation leaves the dialog open.
            if (command.IsConfirmed)
            {
                _commandFactory.Get<ResolveLifeAtRiskCommand>().Execute(false, false);
                Dismiss(DefaultModalUserAction.Cancel);
            }
        }

        /// <summary>
        /// After the panel starts sliding in, the label, the package container and the use button
        /// follow at 0.1, 0.2 and 0.3 seconds. Each rises from below with an OutBack ease, so the
        /// last one lands at 0.6 seconds.
        /// </summary>
        protected override Sequence CreateOpenSequence()
        {
            return TweenFactory.UISequence()
                .SetRecyclable()
                .SetAutoKill()
                .Insert(0, canvasGroup.DOFade(0, 0.3f)
                    .From())
                .Insert(0, canvasGroup.transform.DOLocalMoveY(-500, 0.3f)
                    .From())
                .Insert(0.1f, label.transform.DOLocalMoveY(-100, 0.3f)
                    .From()
                    .SetEase(Ease.OutBack))
                .Insert(0.2f, packageContainer.transform.DOLocalMoveY(-300, 0.3f)
                    .From()
                    .SetEase(Ease.OutBack))
                .Insert(0.3f, usePackageButton.transform.DOLocalMoveY(-300, 0.3f)
                    .From()
                    .SetEase(Ease.OutBack))
                .InsertCallback(0f,
                    () => AudioEngine.Instance.PlaySFX(Sounds.UI.MENU_OPEN, false, 0, 1f, 1f, false));
        }

        /// <summary>
        /// Closing fades out and drops the panel 500 units in 0.2 seconds, faster than it opened.
        /// </summary>
        protected override Sequence CreateCloseSequence()
        {
            return TweenFactory.UISequence()
                .SetRecyclable()
                .SetAutoKill()
                .Insert(0, canvasGroup.DOFade(0, 0.2f))
                .Insert(0f, canvasGroup.transform.DOLocalMoveY(-500, 0.2f));
        }

        /// <summary>
        /// Input is cut at time zero, while the panel is still fading out over 0.1 seconds.
        /// </summary>
        protected override Sequence CreateSuspendSequence()
        {
            return TweenFactory.UISequence()
                .SetRecyclable()
                .SetAutoKill()
                .Insert(0, canvasGroup.DOFade(0, 0.1f))
                .Insert(0f, canvasGroup.transform.DOLocalMoveY(-500, 0.1f))
                .InsertCallback(0, () =>
                {
                    canvasGroup.interactable = false;
                    canvasGroup.blocksRaycasts = false;
                });
        }

        /// <summary>
        /// Input comes back only at 0.3 seconds, once the delayed 0.1 second fade and slide back
        /// into place have finished.
        /// </summary>
        protected override Sequence CreateResumeSequence()
        {
            return TweenFactory.UISequence()
                .SetRecyclable()
                .SetAutoKill()
                .Insert(0.2f, canvasGroup.DOFade(1f, 0.1f))
                .Insert(0.2f, canvasGroup.transform.DOLocalMoveY(0, 0.1f))
                .InsertCallback(0.3f, () =>
                {
                    canvasGroup.interactable = true;
                    canvasGroup.blocksRaycasts = true;
                });
        }
    }
}
