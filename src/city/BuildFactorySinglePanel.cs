/*
 * Panel for a factory with a single product. It shows the factory sprite plainly when buildable,
 * or as construction art on the raw image otherwise, and always lists the produced resource.
 */
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;

namespace fenlevio.city
{
    public class BuildFactorySinglePanel : MonoBehaviour
    {
        public Image factoryIcon;
        public ResourceListElement producedResourceElement;
        public BuildingConstructionTextureHelper textureHelper;
        public RawImage rawImage;

        public void Configure(bool isBuildable, FactoryDescriptionConfigEntry factoryDescription,
            ResourceDescriptionConfigEntry resourceDescription)
        {
            factoryIcon.gameObject.SetActive(isBuildable);
            rawImage.gameObject.SetActive(!isBuildable);

            if (isBuildable)
            {
                // Both branches use the first sprite of the factory description; only the target
                // widget differs.
                factoryIcon.sprite = factoryDescription.GetSprite(0);
            }
            else
            {
                textureHelper.ApplyToRawImage(rawImage, factoryDescription.GetSprite(0));
            }

            producedResourceElement.UpdateWithResource(0, resourceDescription, false);
        }
    }
}
