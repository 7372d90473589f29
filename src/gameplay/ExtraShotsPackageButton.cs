/*
 * Shows one extra shots package as a button. Configure stores the package, gives each bubble image
 * the first sprite of its color's collection, and shows the coin price. Start hooks the click so
 * it dispatches pressedSignal with whatever package is stored when the click happens.
 */
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class ExtraShotsPackageButton : MonoBehaviour
    {
        public ButtonSignal<ExtraShotsPackageConfig> pressedSignal = new ButtonSignal<ExtraShotsPackageConfig>();
        public BubbleColorSpriteCollectionMap bubbleAppearanceConfig;
        public CoinsShopDescriptionsConfig coinsDescriptions;
        public Button button;
        public Image[] bubbleSprites;
        public ResourceListElement coinsElement;
        
        private ExtraShotsPackageConfig _package;

        private void Start()
        {
            button.onClick.AddListener(() =>
            {
                pressedSignal.Dispatch(_package);
            });
        }

        public void Configure(ExtraShotsPackageConfig package)
        {
            _package = package;

            // Reads package colors by image slot, so colors needs at least as many entries as
            // bubbleSprites.
            for (int i = 0; i < bubbleSprites.Length; i++)
            {
                bubbleSprites[i].sprite = bubbleAppearanceConfig.GetCollection(_package.colors[i]).sprites[0];
            }

            coinsElement.UpdateWithCoins(_package.price, coinsDescriptions.icon, false);
        }
        
        /// <summary>
        /// Compares only packageName, so packages with equal names count as the same.
        /// </summary>
        public bool IsConfiguredWith(ExtraShotsPackageConfig packageConfig)
        {
            return _package.packageName == packageConfig.packageName;
        }
    }
}
