using UnityEngine;
using UnityEngine.UI;
using TMPro;
using fenlevio.foundation;
using fenlevio.application;
using fenlevio.city.config;
using System.Collections.Generic;

namespace fenlevio.city
{
    /// <summary>
    /// Modal dialog that tells the player that the building at a node path is already built.
    /// Configure fills in the icon, name and explanation from the city model and shows one selfie
    /// character; the OK and close buttons both just dismiss. For monuments the text depends on
    /// whether the building ends its city and whether that city is the last in the world.
    /// </summary>
    public class AlreadyBuiltDialogRoot : AnimatedModalSceneRoot
    {
        [Inject]
        public CityModel _cityModel { private get; set; }
        [Inject]
        public ContentService _contentService { private get; set; }
        [Inject]
        public IBuildingSpriteHelper _buildingSpriteHelper { private get; set; }

        public Button okButton;
        public Button closeButton;

        public TextMeshProUGUI nameLabel;
        public Image buildingIcon;

        public TextMeshProUGUI infoLabel;

        public List<GameObject> selfieCharacters;
        public Image bgGlowImage;

        public override void OnPostConstruct ()
        {
            okButton.AddClickListener(Dismiss);
            closeButton.AddClickListener(Dismiss);
        }

        public void Configure (NodePath nodePath)
        {
            buildingIcon.sprite = _buildingSpriteHelper.GetSprite(nodePath, _cityModel);

            BuildingType buildingType = _cityModel.GetBuildingType(nodePath);
            nameLabel.text = LocalizationHelpers.GetBuildingName(_cityModel, nodePath);
            infoLabel.text = GetAlreadyBuiltText(buildingType, nodePath);

            ChooseSelfieCharacter();
        }

        /// <summary>
        /// Monuments have three cases: the last monument of the last city, the last monument when
        /// another city follows, and any other monument. All other building types use a shared
        /// per-type text.
        /// </summary>
        string GetAlreadyBuiltText (BuildingType buildingType, NodePath nodePath)
        {
            if (buildingType == BuildingType.Monument)
            {
                if (_cityModel.IsBuildingEndOfCity(nodePath))
                {
                    if (_contentService.GetWorldCities().IsLastCity(nodePath.city))
                    {
                        return L.Format(LocaKeys.CITY_last_monument_no_next_city);
                    }
                    return L.Format(LocaKeys.CITY_last_monument_next_city);
                }
                return L.Format(LocaKeys.CITY_already_built_monument);
            }

            return LocalizationHelpers.GetAlreadyBuiltText(buildingType);
        }

        /// <summary>
        /// Does nothing when the list is empty; otherwise it hides every character and then shows
        /// the one returned by Any, so exactly one is left active.
        /// </summary>
        void ChooseSelfieCharacter ()
        {
            if (selfieCharacters.Count > 0)
            {
                var selfieCharacter = selfieCharacters.Any();
                foreach (var character in selfieCharacters)
                {
                    character.gameObject.SetActive(false);
                }
                selfieCharacter.gameObject.SetActive(true);
            }
        }
    }
}
