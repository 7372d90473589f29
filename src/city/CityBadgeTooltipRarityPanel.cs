/*
 * Shows a badge's rarity as coloured dots. The first rarity dots get the filled colour and the
 * rest get the empty colour; a rarity larger than the dot count fills every dot. Four dots are
 * expected: any other count is logged as an error, but the dots are still coloured.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.city
{
    public class CityBadgeTooltipRarityPanel : MonoBehaviour
    {
        public Color filled;
        public Color empty;

        public List<Image> dots;

        public void ShowRarity(int rarity)
        {
            if (dots.Count != 4)
            {
                SBDebug.LogError("CityBadgeTooltipRarityPanel has wrong amount of dots", dots.Count.ToString());
            }

            for (int i = 0; i < rarity && i < dots.Count; i++)
            {
                dots[i].color = filled;
            }

            for (int i = rarity; i < dots.Count; i++)
            {
                dots[i].color = empty;
            }
        }
    }
}
