using Alsanor.Services;
using fenlevio.application;

namespace fenlevio
{
	/// <summary>
	/// The game's access to its backend session: whether the player is signed in with the backend,
	/// and signing in, which hands the backend user id to tracking.
	/// </summary>
	public static class SbsService
	{
		public static bool IsAuthenticated()
		{
			return SBS.IsInitialized && SBS.Authentication.IsAuthenticated();
		}

		public static void AuthenticateSBS(ITrackingService trackingService)
		{
			if (!SBS.IsInitialized)
			{
				SBDebug.LogWarning("Backend not initialized; sign-in skipped");
				return;
			}
			string userId = SBS.Authentication.GetUserContext().user_id;
			if (trackingService != null)
			{
				trackingService.SetSBSUserId(userId);
			}
		}
	}
}
