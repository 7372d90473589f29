/*
 * ScriptableObject asset holding a single string id.
 */
using UnityEngine;

namespace Alsanor.Services.GimpedIdentity
{
	public class DummyIdentityProviderIdWrapper : ScriptableObject
	{
		public string id;
	}
}
