/*
 * Shows a modal dialog for an already built trader: both buttons dismiss it, and Configure fills
 * the name and info labels from the city model for a node path.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;
using fenlevio.city.config;

namespace fenlevio.city
{
	public class AlreadyBuiltTraderDialogRoot : AnimatedModalSceneRoot
	{
		[Inject] protected CityModel _cityModel = null;
		
		public Button okButton = null;
		public Button closeButton;
		
		public TextMeshProUGUI nameLabel = null;
		public TextMeshProUGUI infoLabel = null;
		
		public AlreadyBuiltTraderDialogRoot () : base()
		{
			
		}
        
		override public void OnPostConstruct()
		{
			okButton.AddClickListener(base.Dismiss);
            closeButton.AddClickListener(base.Dismiss);
		}
		
		/// <summary>
		/// Virtual, so a subclass may override it; unlike the other already-built dialogs, no icon
		/// is set here.
		/// </summary>
		virtual public void Configure(NodePath nodePath)
		{
			nameLabel.text = LocalizationHelpers.GetNonFactoryBuildingName(_cityModel, nodePath);
			BuildingType type = _cityModel.GetBuildingType (nodePath);
			infoLabel.text = LocalizationHelpers.GetAlreadyBuiltText (type);
		}		
	}
}
