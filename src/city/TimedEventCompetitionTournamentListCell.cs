/*
 * Draws one tournament leaderboard row. Configure fills in the rank, name, amount, picture,
 * frames, balloon sprite, banner background and reward icon from one entry and the two loaded
 * configs. The two animation builders return sequences that the dialog inserts side by side: one
 * shows the player's row climbing past others, the other moves passed rows down into place.
 */
using DG.Tweening;
using System.Linq;
using TMPro;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;


namespace fenlevio.city
{
    public class TimedEventCompetitionTournamentListCell : TableViewCell
    {
        // Inspector
        public Image                            balloon;
        public Image                            bannerPaper;
        public Transform                        bannerContainer;
        public Image                            picture;
        public Image                            resourceIcon;
        public Image                            rewardIcon;
        public Image                            opponentFrame;
        public Image                            playerFrame;
        public Image                            shine;
        public TextMeshProUGUI                  rankLabel;
        public Text                             nameLabel;
        public TextMeshProUGUI                  amountLabel;
        public RectTransform rectTransform;
        public ImageCacheSpriteBehaviour        fbProfilePicture;

        /// <summary>
        /// Keeps entry cells in a separate slot of the table's reuse pool from padding cells.
        /// </summary>
        public override string reuseIdentifier
        {
            get { return "TimedEventCompetitionTournamentListCell"; }
        }

        /// <summary>
        /// Moves the row up by rankDelta row heights. With rankDelta 3 and a height of 120, the
        /// banner is shifted 360 units down as soon as this method runs, not when the sequence
        /// plays. The banner then rises over 1s to 100 units above its resting position while
        /// swaying 50 units right and back, and drops home in 0.1s. The balloon rises from 360
        /// below its position over 0.5s, swaying left. Finally the shine sweeps to x 1300 starting
        /// at 1.1s.
        /// </summary>
        public Sequence CreateOvertakeFromLastRankAnimation(int rankDelta)
        {
            float height = GetHeight();
            float moveDistance = rankDelta * height;
            Vector3 bannerpaperPosition = bannerContainer.localPosition;
            Vector3 balloonPosition = balloon.transform.localPosition;

            bannerContainer.localPosition = bannerpaperPosition + new Vector3(0.0f, -moveDistance);

            Sequence overtakeSequence = TweenFactory.UISequence()
                                                    .Insert(0.0f, bannerContainer.DOLocalMoveY(bannerpaperPosition.y + 100.0f, 1.0f))
                                                    .Insert(0.0f, bannerContainer.DOLocalMoveX(bannerpaperPosition.x + 50.0f, 0.5f).SetEase(Ease.InOutQuad))
                                                    .Insert(0.5f, bannerContainer.DOLocalMoveX(bannerpaperPosition.x, 0.5f).SetEase(Ease.InOutQuad))
                                                    .Insert(1.0f, bannerContainer.DOLocalMove(bannerpaperPosition, 0.1f).SetEase(Ease.InQuad))
                                                    .Insert(0.0f, balloon.transform.DOLocalMoveY(-moveDistance, 0.5f).From(true))
                                                    .Insert(0.0f, balloon.transform.DOLocalMoveX(balloonPosition.x - 50.0f, 0.5f).SetEase(Ease.InOutQuad))
                                                    .Insert(0.5f, balloon.transform.DOLocalMoveX(balloonPosition.x, 0.5f).SetEase(Ease.InOutQuad))
                                                    .Insert(1.1f, shine.transform.DOLocalMoveX(1300f, 0.3f).SetEase(Ease.Linear));

            return overtakeSequence;
        }

        /// <summary>
        /// Banner and balloon start one row height above their resting positions and move down into
        /// place over 1s. The balloon sways 20 units right and back on the way.
        /// </summary>
        public Sequence CreateOvertakenAnimation()
        {
            Vector3 balloonPosition = balloon.transform.localPosition;

            Sequence overtakenSequence = TweenFactory.UISequence().Insert(0.0f, bannerContainer.DOLocalMoveY(GetHeight(), 1.0f)
                                                                                        .From(true))
                                      .Insert(0.0f, balloon.transform.DOLocalMoveX(balloonPosition.x + 20.0f, 0.5f).SetEase(Ease.InOutQuad))
                                      .Insert(0.5f, balloon.transform.DOLocalMoveX(balloonPosition.x, 0.5f).SetEase(Ease.InOutQuad))
                                      .Insert(0.0f, balloon.transform.DOLocalMoveY(GetHeight(), 1.0f)
                                                                                        .From(true));

            return overtakenSequence;
        }

        public void Configure(CompetitionTimedEvent timedEvent, int rank, TimedEventCompetitionTournamentDialogRoot.Configuration.ListItemData listItem,
                              TimedEventCompetitionGeneralDescriptionConfig generalDescriptionConfig, TimedEventCompetitionThemeDescriptionConfig themeDescriptionConfig)
        {
            rankLabel.text = L.Format(LocaKeys.GENERAL_rank_label, L.FormatNumber(rank));
            nameLabel.text = listItem.name;
            amountLabel.text = L.Format(LocaKeys.GENERAL_x_label, L.FormatNumber(listItem.competitionResourceAmount));

            string fbUserId = listItem.fbUserId;

            // The picture source is chosen in order: a non-empty fbUserId loads the remote image,
            // otherwise the player gets the config's player picture, and any other entry gets a
            // picture chosen by its userId.
            if (!string.IsNullOrEmpty(fbUserId))
            {
                fbProfilePicture.ImageId = FacebookController.GetFBImageId(fbUserId);
            }
            else if (listItem.isPlayer)
            {
                picture.sprite = generalDescriptionConfig.playerProfilePicture;
            }
            else
            {
                picture.sprite = generalDescriptionConfig.GetProfilePictureForSBSUserId(listItem.userId);
            }
            resourceIcon.sprite = generalDescriptionConfig.resourceSprite;

            opponentFrame.enabled = !listItem.isPlayer;
            playerFrame.enabled = listItem.isPlayer;

            if (listItem.isPlayer)
            {
                balloon.sprite = generalDescriptionConfig.balloonPlayerSprite;
                bannerPaper.sprite = themeDescriptionConfig.playerListItemBackground;
            }
            else
            {
                balloon.sprite = generalDescriptionConfig.GetBalloonSpriteForSBSUserId(listItem.userId);
                bannerPaper.sprite = themeDescriptionConfig.opponentlistItemBackground;
            }

            // A tier index that is negative or past the end of rewardBoxSprites hides the reward
            // icon instead of indexing out of range.
            int rewardTierIndex = timedEvent.GetRewardTierIndex(rank);

            if (rewardTierIndex >= 0 && rewardTierIndex < generalDescriptionConfig.rewardBoxSprites.Count)
            {
                rewardIcon.enabled = true;
                rewardIcon.sprite = generalDescriptionConfig.rewardBoxSprites[rewardTierIndex];
            }
            else
            {
                rewardIcon.enabled = false;
            }
        }

        /// <summary>
        /// Used both as the table row height and as the distance for one rank in the overtake
        /// animations.
        /// </summary>
        public float GetHeight()
        {
            return rectTransform.rect.height;
        }
    }
}
