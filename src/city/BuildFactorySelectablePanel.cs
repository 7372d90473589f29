/*
 * Panel for factories with several resource options. It shows the ready icons when the factory is
 * buildable. Otherwise it turns each of the three resource sprites into construction-style art on
 * its raw image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.city
{
    public class BuildFactorySelectablePanel : MonoBehaviour
    {
        public Image resource1Image;
        public Image resource2Image;
        public Image resource3Image;
        public RawImage resource1RawImage;
        public RawImage resource2RawImage;
        public RawImage resource3RawImage;
        public GameObject blueprintIcons;
        public GameObject buildableIcons;
        public BuildingConstructionTextureHelper textureHelper;

        public void Configure(bool isBuildable)
        {
            buildableIcons.SetActive(isBuildable);
            blueprintIcons.SetActive(!isBuildable);
            // The sprites come from the Image fields as set on the object; they are only rendered
            // as construction art in the unbuildable case.
            if (!isBuildable)
            {
                textureHelper.ApplyToRawImage(resource1RawImage, resource1Image.sprite);
                textureHelper.ApplyToRawImage(resource2RawImage, resource2Image.sprite);
                textureHelper.ApplyToRawImage(resource3RawImage, resource3Image.sprite);
            }
        }
    }
}
