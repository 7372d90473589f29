/*
 * Presents the dialog for an already built trivia building: icon, name and trivia text come from
 * the city model for a node path, a second label says what the build unlocks, and one selfie
 * character is shown. Both buttons dismiss the dialog. The open animation adds a stamp landing, a
 * brief squash of the panel, fading-in buttons and a halo burst.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;
using DG.Tweening;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
	public class AlreadyBuiltTriviaDialogRoot : AnimatedModalSceneRoot
	{
		[Inject]
		protected CityModel _cityModel;
		[Inject]
		protected ContentService _contentService;
        [Inject]
		protected IBuildingSpriteHelper _buildingSpriteHelper;

		public Button okButton;
		public Button closeButton;
		
		public TextMeshProUGUI nameLabel;
		public Image buildingIcon;
		public TextMeshProUGUI infoLabel;

		public List<GameObject> selfieCharacters;
        public TextMeshProUGUI unlockInfoLabel;
		
		[Header("Animation")]
		public CanvasGroup stamp;
		public CanvasGroup stampFrame;
		public Image stampPaw;
		public ParticleSystem haloParticleSystem;
        public CanvasGroup closeButtonCanvasGroup;
        public CanvasGroup okButtonCanvasGroup;

		public AlreadyBuiltTriviaDialogRoot () : base()
		{
			
		}

		override public void OnPostConstruct()
		{
			okButton.AddClickListener(base.Dismiss);
            closeButton.AddClickListener(base.Dismiss);
		}
		
		/// <summary>
		/// The info text comes from the node's trivia config, looked up by building type and node
		/// path, instead of the generic already-built text the other dialogs use.
		/// </summary>
		public void Configure(NodePath nodePath)
		{
			buildingIcon.sprite = _buildingSpriteHelper.GetSprite (nodePath, _cityModel);
			BuildingType building = _cityModel.GetBuildingType (nodePath);
			nameLabel.text = LocalizationHelpers.GetNonFactoryBuildingName(_cityModel, nodePath);

			ITriviaNodeConfig node = _cityModel.GetCityConfig().GetTriviaNodeConfig(building, nodePath);
			infoLabel.text = LocalizationHelpers.GetTriviaTextForNode(node);

            ConfigureUnlockInfoLabel(nodePath);
            ChooseSelfieCharacter();
		}

		// Override
		// ============================================================================================
		protected override Sequence CreateOpenSequence()
		{
			Sequence result = base.CreateOpenSequence();

			// Times are absolute within the base sequence. From 0.5s the paw and frame fade in
			// from alpha 0 and shrink from scale 2 (the frame's scale starts 0.05s later). The
			// panel dips to 0.97 at 0.6s and returns to 1 at 0.7s. Both buttons fade in over 0.3s
			// from 0.6s while the OK button rises from 100 units below. The halo plays at 0.55s.
			result.Insert(0.5f, stampPaw.DOFade(0f, 0.15f).From().SetEase(Ease.OutBack))
				.Insert(0.5f, stampFrame.DOFade(0f, 0.15f).From().SetEase(Ease.OutBack))
				.Insert(0.5f, stampPaw.transform.DOScale(Vector3.one * 2, 0.15f).From().SetEase(Ease.OutBack))
				.Insert(0.55f, stampFrame.transform.DOScale(Vector3.one * 2, 0.15f).From().SetEase(Ease.OutBack))
				.Insert(0.6f, canvasGroup.transform.DOScale(0.97f, 0.1f).SetEase(Ease.OutBack))
				.Insert(0.7f, canvasGroup.transform.DOScale(1f, 0.1f).SetEase(Ease.OutBack))
                .Insert(0.6f, closeButtonCanvasGroup.DOFade(0, 0.3f).From())
                .Insert(0.6f, okButtonCanvasGroup.DOFade(0, 0.3f).From())
                .Insert(0.6f, okButtonCanvasGroup.transform.DOLocalMoveY(-100, 0.3f).From(true))
            .InsertCallback(0.55f, PlayHaloPatricles);

			return result;
		}
        /// <summary>
        /// Three cases: a non-final building unlocks new levels; the city's end building unlocks a
        /// new city, unless this is the last city in the world list, which gives the coming-soon
        /// text.
        /// </summary>
        private void ConfigureUnlockInfoLabel(NodePath nodePath)
        {
            if(_cityModel.IsBuildingEndOfCity(nodePath))
            {
                if(_contentService.GetWorldCities().IsLastCity(nodePath.city))
                {
                    unlockInfoLabel.text = L.Format(LocaKeys.CITY_already_built_coming_soon);
                }
                else
                {
                    unlockInfoLabel.text = L.Format(LocaKeys.CITY_already_built_new_city);    
                }
            }
            else
            {
                unlockInfoLabel.text = L.Format(LocaKeys.CITY_already_built_new_levels);    
            }
        }
        private void PlayHaloPatricles()
        {
            haloParticleSystem.Play();
        }
		/// <summary>
		/// Same selection as the restaurant dialog: hide all, then show the entry returned by
		/// Any().
		/// </summary>
		private void ChooseSelfieCharacter()
		{
			if (selfieCharacters.Count > 0)
			{
				GameObject randomCharacter = selfieCharacters.Any ();
				foreach(GameObject character in selfieCharacters)
				{
					character.gameObject.SetActive(false);
				}
				randomCharacter.gameObject.SetActive(true);
			}
		}
	}
}
