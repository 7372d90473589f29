/*
 * Runs the tooltip that opens beside a tapped city badge. It shows the badge's description, rarity
 * dots, progress bar and percentage, icon colour, and whether a reward box is still pending. Show
 * places the panel at a fixed x marker, level with the badge, and slides its arrow horizontally to
 * point at the badge. Hide fades the panel out and deactivates it. Closing is not handled here:
 * the close button only dispatches closeSignal for a listener to act on.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CityBadgeTooltipPanel : MonoBehaviour
    {
        public Button closeButton;
        public Image badgeIcon;
        public TextMeshProUGUI badgeDescriptionLabel;

        public Image progressBar;
        public TextMeshProUGUI progressLabel;
        public RectTransform progressPanel;

        public Image rewardBox;

        public CityBadgeTooltipRarityPanel rarityPanel;

        public CityBadgeDescriptionConfig cityBadgeDescriptionConfig;

        /// <summary>
        /// Its x sets where the panel sits horizontally; the badge supplies only the y.
        /// </summary>
        public RectTransform xPosition;
        public RectTransform tooltipArrow;
        public CanvasGroup tooltipCanvasGroup;

        public ButtonSignal closeSignal = new ButtonSignal();

        /// <summary>
        /// Kept so that a later Show can cancel a fade-out still in progress.
        /// </summary>
        private Sequence hideSequence;

        private void Awake()
        {
            closeButton.AddClickListener(() => { closeSignal.Dispatch(); });

            // Starts transparent; Show fades it in.
            tooltipCanvasGroup.alpha = 0;
        }

        public void Hide()
        {
            // Deactivation is hooked to the fade tween's kill rather than done at once, so the
            // panel stays active while it fades.
            hideSequence = TweenFactory.UISequence().Append(
                tooltipCanvasGroup.DOFade(0, 0.1f).OnKill(() => { gameObject.SetActive(false); }));
        }

        public void Show(CityBadgeBehaviour badgeBehaviour, string cityName)
        {
            Vector3 pos = tooltipCanvasGroup.transform.position;
            Vector3 badgePosition = badgeBehaviour.transform.position;

            Vector3 toolTipArrowPosition = xPosition.position;
            pos = new Vector3(toolTipArrowPosition.x, badgePosition.y, pos.z);

            // The pending hide is killed first and the object activated afterwards, so a
            // deactivation tied to that kill cannot leave the reopened panel hidden.
            if (hideSequence != null && hideSequence.IsActive()) hideSequence.Kill();
            gameObject.SetActive(true);
            transform.position = pos;

            TweenFactory.UISequence().Join(tooltipCanvasGroup.DOFade(1, 0.1f)).Join(
                tooltipArrow.DOMove(new Vector3(badgePosition.x, tooltipArrow.position.y, tooltipArrow.position.z),
                    0.1f));

            CityBadge badge = badgeBehaviour.badge;

            badgeDescriptionLabel.text = GetDescriptionText(badge.type, cityName);
            rarityPanel.ShowRarity(badge.rarity);

            float normalizedProgress = badge.GetNormalizedProgress();
            progressBar.fillAmount = normalizedProgress;
            // The percentage is floored, so completion needs at least 1.0 progress. For example,
            // 0.999 shows as 99% and is not completed.
            int progressPercentage = Mathf.FloorToInt(normalizedProgress * 100);
            progressLabel.text =
                L.Format(LocaKeys.CITY_mission_completionist_badge_progress, progressPercentage);

            bool isCompleted = progressPercentage == 100;

            Sprite icon = cityBadgeDescriptionConfig.GetDescriptionForType(badge.type).icon;
            badgeIcon.sprite = icon;
            badgeIcon.color = cityBadgeDescriptionConfig.GetColor(isCompleted);

            // The reward box appears only while the badge is incomplete.
            rewardBox.gameObject.SetActive(!isCompleted);
        }
        
        /// <summary>
        /// Uses the city name the caller passes in, unlike the rewards dialog, which reads it from
        /// the city model.
        /// </summary>
        private string GetDescriptionText(CityBadge.Type type, string cityName)
        {
            switch (type)
            {
                case CityBadge.Type.BeatAllTier1:
                    return L.Format(LocaKeys.CITY_mission_completionist_beat_stage_1_description, cityName);
                case CityBadge.Type.BeatAllTier2:
                    return L.Format(LocaKeys.CITY_mission_completionist_beat_stage_2_description, cityName);
                case CityBadge.Type.BeatAllTier3:
                    return L.Format(LocaKeys.CITY_mission_completionist_beat_stage_3_description, cityName);
                case CityBadge.Type.BuildAllBuildings:
                    return L.Format(LocaKeys.CITY_mission_completionist_rebuild_buildings_description, cityName);
                case CityBadge.Type.UpgradeAllFactories:
                    return L.Format(LocaKeys.CITY_mission_completionist_upgrade_factories_description_v2, cityName);
                case CityBadge.Type.DoAllTrades:
                    return L.Format(LocaKeys.CITY_mission_completionist_do_trades_description, cityName);
                default:
                    SBDebug.LogError("Unexpected badge type for description", type.ToString());
                    return string.Empty;
            }
        }
    }
}
