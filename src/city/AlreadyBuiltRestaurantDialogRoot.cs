/*
 * Fills a modal dialog for an already built restaurant at a node path. OnPostConstruct wires both
 * buttons to dismiss the dialog. Configure then sets the icon, name and already-built text from
 * the city model and shows one selfie character.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;
using fenlevio.city.config;

namespace fenlevio.city
{
	public class AlreadyBuiltRestaurantDialogRoot : AnimatedModalSceneRoot
	{
		[Inject]
		protected CityModel _cityModel;
		[Inject]
		protected IBuildingSpriteHelper _buildingSpriteHelper;
		
		public Button okButton;
		public Button closeButton;
		public TextMeshProUGUI nameLabel;
		public Image buildingIcon;
		public TextMeshProUGUI infoLabel;

		public List<GameObject> selfieCharacters;
		
		
		public AlreadyBuiltRestaurantDialogRoot () : base()
		{
			
		}
        
		override public void OnPostConstruct()
		{
			okButton.AddClickListener(base.Dismiss);
            closeButton.AddClickListener(base.Dismiss);

		}

		/// <summary>
		/// Sprite, building type and name are all read from the injected city model for the same
		/// node path, but the info text depends only on the building type.
		/// </summary>
		public void Configure(NodePath nodePath)
		{
			buildingIcon.sprite = _buildingSpriteHelper.GetSprite (nodePath, _cityModel);
			BuildingType building = _cityModel.GetBuildingType (nodePath);

			nameLabel.text = LocalizationHelpers.GetNonFactoryBuildingName(_cityModel, nodePath);
			infoLabel.text = LocalizationHelpers.GetAlreadyBuiltText (building);

            ChooseSelfieCharacter();
		}

		/// <summary>
		/// Deactivates every entry, then reactivates the one returned by Any(), so a single
		/// character stays visible; an empty list leaves every character as it was.
		/// </summary>
		private void ChooseSelfieCharacter()
		{
			if (selfieCharacters.Count > 0)
			{
				GameObject randomCharacter = selfieCharacters.Any();
				foreach(GameObject character in selfieCharacters)
				{
					character.gameObject.SetActive(false);
				}
				randomCharacter.gameObject.SetActive(true);
			}
		}
	}
}
