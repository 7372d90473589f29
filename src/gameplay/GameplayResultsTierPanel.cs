using DG.Tweening;
using UnityEngine;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    /// <summary>
    /// The paws of the level's tiers on the results screen: one lit paw per tier already beaten,
    /// and the paw of the tier just won pops in with the screen. Levels without tiers show the
    /// no-tiers panel instead.
    /// </summary>
    public class GameplayResultsTierPanel : MonoBehaviour
    {
        public GameObject tierPanel;
        public GameObject tierPanelNoTiers;

        [Space] public GameObject[] tierPawIconsOn;
        public GameObject[] tierPawIconsOff;

        private GameObject _earnedPaw;

        public void Configure(GameplayResultsParameters data)
        {
            _earnedPaw = null;
            bool showTiers = data.startParameters != null && data.startParameters.tierPath.IsValid();
            tierPanel.SetActive(showTiers);
            tierPanelNoTiers.SetActive(!showTiers);
            if (!showTiers)
            {
                return;
            }

            TierPath path = data.startParameters.tierPath;
            for (int i = 0; i < tierPawIconsOn.Length && i < tierPawIconsOff.Length; i++)
            {
                bool isEarnedNow = data.isObjectiveComplete && i == path.tier;
                bool isOn = i < path.tier || isEarnedNow;
                tierPawIconsOn[i].SetActive(isOn);
                tierPawIconsOff[i].SetActive(!isOn);
                if (isEarnedNow)
                {
                    _earnedPaw = tierPawIconsOn[i];
                }
            }
        }

        /// <summary>
        /// Empty when no paw was earned, so the results screen does not wait for it.
        /// </summary>
        public Sequence CreatePawAnimation()
        {
            Sequence sequence = TweenFactory.UISequence();
            if (_earnedPaw != null)
            {
                sequence.Append(_earnedPaw.transform.DOScale(0f, 0.4f).From().SetEase(Ease.OutBack));
            }

            return sequence;
        }
    }
}
