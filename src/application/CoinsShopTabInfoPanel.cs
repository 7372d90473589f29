/*
 * Holds the label that CoinsShopRoot fills with package suggestion text.
 */
using TMPro;
using UnityEngine;

namespace fenlevio.application
{
    public class CoinsShopTabInfoPanel : MonoBehaviour
    {
        public TextMeshProUGUI label;
    }
}
