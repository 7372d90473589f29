/*
 * Sets the text of a TextMeshPro component on the same object to the localized string chosen by
 * the serialized enum value's name. If there is no TextMeshPro component, it sets a legacy UI Text
 * instead, when one is present.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Legal
{
    public class TermsAndConditionsLocalizer : MonoBehaviour
    {
        [SerializeField]
        private Text text;

        public enum Text
        {
            title,
            header,
            terms,
            footer,
            button_agree
        }
        
        private void Start()
        {
            
            string textToLocalize = TermsLocalisation.GetLocalization(text.ToString());
            TMP_Text state = GetComponent<TMP_Text>();
            if (state != null)
            {
                state.text = textToLocalize;
            } 
            else
            {
                // The nested enum named Text hides UnityEngine.UI.Text inside this class, so the
                // legacy component has to be named in full.
                UnityEngine.UI.Text legacyText = GetComponent<UnityEngine.UI.Text>();
                if (legacyText)
                {
                    legacyText.text = textToLocalize;
                }
            }
        }
        
    }
}
