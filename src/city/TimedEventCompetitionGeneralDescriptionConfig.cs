/*
 * Holds the shared sprites for competition screens and maps a user id to a balloon sprite and a
 * profile picture by its string hash, so the same id gets the same choice within a process.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.city
{
	public class TimedEventCompetitionGeneralDescriptionConfig : ScriptableObject
	{
		public Sprite balloon1Sprite;
		public Sprite balloon2Sprite;
		public Sprite balloon3Sprite;
		public Sprite balloonPlayerSprite;
		public Sprite resourceSprite;

		public Sprite playerProfilePicture;
		public List<Sprite> profilePictures;
		
		public List<Sprite> rewardBoxSprites;

		public Sprite GetBalloonSpriteForSBSUserId(string userid)
		{
			Sprite balloonSprite = balloon1Sprite;
			if (!string.IsNullOrEmpty(userid))
			{
				// The absolute hash modulo 3 picks one of three balloons; e.g. a hash of -7 gives
				// 7 % 3 = 1 and balloon2Sprite. Null or empty ids keep balloon1Sprite.
				switch (Mathf.Abs(userid.GetHashCode()) % 3)
				{
					case 0:
						balloonSprite = balloon1Sprite;
						break;
					case 1:
						balloonSprite = balloon2Sprite;
						break;
					case 2:
						balloonSprite = balloon3Sprite;
						break;
				}
			}
			return balloonSprite;
		}
		
		public Sprite GetProfilePictureForSBSUserId(string userid)
		{
			// profilePictures needs at least one entry, because index 0 is read even for a null or
			// empty id.
			Sprite balloonSprite = profilePictures[0];
			if (!string.IsNullOrEmpty(userid))
			{
				balloonSprite = profilePictures[Mathf.Abs(userid.GetHashCode()) % profilePictures.Count];
			}
			return balloonSprite;
		}
	}
}
