/*
 * Unity ScriptableObject asset that holds a single string id field.
 */
using UnityEngine;

namespace Alsanor.Services.Identity
{
	public class DummyIdentityProviderIdWrapper : ScriptableObject
	{
		public string id;
	}
}
