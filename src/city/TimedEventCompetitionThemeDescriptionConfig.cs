/*
 * Holds the sprites that theme the competition screens, grouped in the Inspector by Header
 * attributes into general, qualification, enter-tournament, tournament-list and tutorial art; it
 * stores only references and has no logic.
 */
using UnityEngine;

namespace fenlevio.city
{
	public class TimedEventCompetitionThemeDescriptionConfig : ScriptableObject
	{
		[Header("General")]
		public Sprite rabbit;
		public Sprite banner;

		[Header("Qualification")]
		public Sprite qualificationImage;

		[Header("Enter Tournament")]
		public Sprite enterTournamentImage;

		[Header("Tournament List")]
		public Sprite sky;
		public Sprite cloud1;
		public Sprite cloud2;
		public Sprite cloud3;
		public Sprite ground;
		public Sprite listBanner;
		public Sprite opponentlistItemBackground;
		public Sprite playerListItemBackground;

		[Header("Tutorial")]
		public Sprite tutorialChargePowerup;
		public Sprite tutorialCollectPowerup;
		public Sprite tutorialCollectResource;
		public Sprite tutorialCompete;
		public Sprite tutorialGetReward;
	}
}
