/*
 * A Unity language-choice toggle for the map settings that keeps its label color, background color
 * and checkmark in step with its Toggle, and plays a click sound when the value changes.
 * SetLanguage stores which language the toggle stands for and shows its full name, while
 * SetSelected applies the selected or unselected look.
 */
#region Usings

using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;

#endregion

//====================================================================================================================//

namespace fenlevio.city
{
    public class MapSettingsLanguagePanelToggle : MonoBehaviour
    {
        #region Properties ---------------------------------------------------------------------------------------------

        //TOGGLE STATE
        public  Toggle        toggle;
        public  GameObject    checkmark;

        [Header("Label")]
        public  Text          label;
        public  Color         labelColorSelected;
        public  Color         labelColorUnselected;

        [Header("BG")]
        public  Image         backgroundImage;
        public  Color         backgroundImageColorSelected;
        public  Color         backgroundImageColorUnselected;

        /// <summary>
        /// Set only through SetLanguage, so it holds the enum's default value until that is called.
        /// </summary>
        public LocalizationConstants.Language Language { get; private set; }

        #endregion -----------------------------------------------------------------------------------------------------
        #region Functions ----------------------------------------------------------------------------------------------

        private void Awake()
        {
            // Runs on user clicks and also whenever code changes toggle.isOn, so the visuals
            // follow either path.
            toggle.onValueChanged.AddListener(isEnabled =>
            {
                SetSelected(isEnabled);
                AudioEngine.Instance.PlaySFX(Sounds.UI.SMALL_BUTTON_CLICK);
            });
        }

        public void SetSelected(bool isSelected)
        {
            label.color = isSelected ? labelColorSelected : labelColorUnselected;
            backgroundImage.color = isSelected ? backgroundImageColorSelected : backgroundImageColorUnselected;
            checkmark.SetActive(isSelected);
            // Assigned last: it raises onValueChanged only when the value actually changes, which
            // re-enters SetSelected with the same value and plays the click sound, while an
            // unchanged value stays silent.
            toggle.isOn = isSelected;
        }

        public void SetLanguage(LocalizationConstants.Language language)
        {
            Language = language;
            label.text = LocalizationConstants.LanguageKeyToFullName(Language);
        }
        #endregion -----------------------------------------------------------------------------------------------------
    }
}
