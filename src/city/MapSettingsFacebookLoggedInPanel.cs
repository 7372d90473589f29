/*
 * Keeps the logged-in panel's avatar and greeting in step with the login service by polling every
 * frame while logged in. The cached user id and name mean the image id and the label are rewritten
 * only when those values change.
 */
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;

namespace fenlevio.city
{
	public class MapSettingsFacebookLoggedInPanel : FacebookLoggedInPanel
	{
		public ImageCacheSpriteBehaviour imageCacheSprite;
		public TextTruncateBehaviour greetingLabel;

		// local state
		private string _userId;
		private string _name;

		void Update()
		{
			if(FacebookUIDataProvider == null)
			{
				return;
			}

		    if(FacebookUIDataProvider.facebookService.LoginState == LoginState.LoggedIn)
		    {
		        if(FacebookUIDataProvider.facebookService.UserId != _userId)
		        {
		            _userId = FacebookUIDataProvider.facebookService.UserId;
		            // The image cache key is the user id prefixed with fb; for example, id 123
		            // gives fb123.
		            imageCacheSprite.ImageId = "fb"+_userId;
		        }

		        string name = null;
		        if(FacebookUIDataProvider.facebookModel.playerData != null) {
		            name = FacebookUIDataProvider.facebookModel.playerData.Name;
		        }

		        // A name that goes from known to null clears the label instead of greeting nobody.
		        if(_name != name) {
		            _name = name;
		            if (name != null) {
		                greetingLabel.SetText(L.Format(LocaKeys.FACEBOOK_settings_hello_text, _name));
		            }
		            else {
		                greetingLabel.SetText(string.Empty);
		            }
		        }
		    }
		}
	}
}
