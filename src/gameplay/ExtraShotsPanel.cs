/*
 * Presents extra-shot package buttons with a cancel button and re-emits their presses as
 * panel-level signals. Awake wires the forwarding once. Configure assigns a package to each button
 * and picks the header for normal or tutorial mode. ShowExtraTutorialShotsHeader later fades in
 * the tutorial header that Configure hid.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class ExtraShotsPanel : MonoBehaviour
    {
        public struct ExtraShotsPanelConfig
        {
            public ExtraShotsPackageConfig[] packages;
        }

        public ButtonSignal<ExtraShotsPackageConfig> packageSelectedSignal =
            new ButtonSignal<ExtraShotsPackageConfig>();

        public ButtonSignal cancelSignal = new ButtonSignal();

        public ExtraShotsPackageButton[] packageButtons;
        public Button cancelButton;

        public RectTransform headerPanelNormal;
        public CanvasGroup headerPanelTutorial;

        private void Awake()
        {
            foreach (ExtraShotsPackageButton packageButton in packageButtons)
            {
                // Each button's press is forwarded with its package unchanged, so listeners only
                // need packageSelectedSignal.
                packageButton.pressedSignal.AddListener(
                    (ExtraShotsPackageConfig packageConfig) => { packageSelectedSignal.Dispatch(packageConfig); });
            }

            cancelSignal.BindToButton(cancelButton);
        }

        public void Configure(ExtraShotsPanelConfig panelConfig, bool isShowingExtraShotsTutorial)
        {
            // Packages are read by button position, so panelConfig.packages must hold at least as
            // many entries as there are buttons; any extra entries go unused.
            for (var i = 0; i < packageButtons.Length; i++)
            {
                ExtraShotsPackageButton uiPackageButton = packageButtons[i];
                uiPackageButton.Configure(panelConfig.packages[i]);
                uiPackageButton.gameObject.SetActive(true);
            }

            headerPanelNormal.gameObject.SetActive(!isShowingExtraShotsTutorial);
            headerPanelTutorial.gameObject.SetActive(false);
        }

        public void ShowExtraTutorialShotsHeader()
        {
            // Alpha is reset to 0 before the 0.2 second fade to 1, so the header always fades in
            // from fully transparent.
            headerPanelTutorial.gameObject.SetActive(true);
            headerPanelTutorial.alpha = 0;
            TweenFactory.UISequence().Append(headerPanelTutorial.DOFade(1f, 0.2f));
        }

        public ExtraShotsPackageButton GetPackageButton(ExtraShotsPackageConfig packageConfig)
        {
            foreach (ExtraShotsPackageButton packageButton in packageButtons)
            {
                if (packageButton.IsConfiguredWith(packageConfig))
                {
                    return packageButton;
                }
            }

            // When nothing matches, the error is logged and the first button is returned, so
            // callers get a button whenever the array is not empty.
            SBDebug.LogError("Button not found for package", packageConfig.packageName);
            return packageButtons[0];
        }
    }
}
