using System;
using UnityEngine;

namespace Alsanor.Services.GimpedIdentity
{
	/// <summary>
	/// Identity simple proper class either deserialized from JSON or fetched from the providers
	/// </summary>
	[Serializable]
	public class Identity
	{
		/// <summary>
		/// UserId is the preferable one to use, since accessToken (or primary id) can differ between providers
		/// </summary>
		public string userId;

		/// <summary>
		/// Signals the primary ID type
		/// </summary>
		public string providerId;	

		/// <summary>
		/// Stays null when the identity comes from the providers shown here.
		/// </summary>
		public string accessToken;
	}
}
