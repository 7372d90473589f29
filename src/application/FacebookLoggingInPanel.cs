/*
 * Panel for the logging-in state that mirrors the logged-out panel's connection bonus display,
 * without a button.
 */
using TMPro;
using UnityEngine;

namespace fenlevio.application
{
    public class FacebookLoggingInPanel : BaseFacebookStatePanel
    {
        public GameObject connectionBonusContainer;
        public TextMeshProUGUI coinsAmountLabel;

        public void SetFacebookConnectionBonusState(int amount , bool isFacebookConnectionBonusEnabled)
        {
            // If the container is assigned, coinsAmountLabel must be too.
            if (connectionBonusContainer != null)
            {
                coinsAmountLabel.text = L.FormatNumber(amount);
                connectionBonusContainer.SetActive(isFacebookConnectionBonusEnabled);
            }
        }
    }
}
