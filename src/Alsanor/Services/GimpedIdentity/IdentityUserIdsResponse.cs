/*
 * Newtonsoft model for a response listing user ids plus entries that link a social network and its
 * id to a user id.
 */
using Newtonsoft.Json;

namespace Alsanor.Services.GimpedIdentity
{
	public class IdentityUserIdsResponse
	{
		/// <summary>
		/// The initializer leaves an empty array when the key is absent. OtherSocialIds has no
		/// default and stays null.
		/// </summary>
		[JsonProperty("user_ids")]
		public string[] UserIds = new string[0];

		[JsonProperty("other_social_network_ids")]
		public IdentityUserIdsResponseOtherIdsEntry[] OtherSocialIds;

		public class IdentityUserIdsResponseOtherIdsEntry
		{
			[JsonProperty("sn")]
			public string ProviderId;

			[JsonProperty("sn_id")]
			public string SocialNetworkId;

			[JsonProperty("user_id")]
			public string UserId;
		}
	}
}
