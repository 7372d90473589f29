/*
 * Fills one leaderboard row from a user's data and score, then separately shows its rank;
 * SetupFromUserData sets score, name, picture and player flag, while SetPlace sets the place text
 * and crown.
 */
using UnityEngine;
using fenlevio.application;

namespace fenlevio.city
{
    public class FacebookScoreListItem : MonoBehaviour
    {
        public TMPro.TextMeshProUGUI scoreLabel;
        public TextTruncateBehaviour nameLabel;
        public TMPro.TextMeshProUGUI placeLabel;
        public ImageCacheSpriteBehaviour profilePicture;

        public UnityEngine.UI.Image crownImage;
        public bool isPlayer;

        public int Score { get; private set; }

        public void SetupFromUserData(FacebookUserData data, int score, bool isPlayer = false)
        {
            this.Score = score;
            scoreLabel.text = L.FormatNumber(score);
            nameLabel.SetText(data.Name);
            // The picture is looked up by "fb" plus the user id.
            profilePicture.ImageId = "fb" + data.UserId;
            this.isPlayer = isPlayer;
        }

        public void SetPlace(int place)
        {
            placeLabel.text = L.FormatNumber(place);
            // Hidden again for any place other than 1.
            crownImage.gameObject.SetActive(place == 1);
        }
    }
}
