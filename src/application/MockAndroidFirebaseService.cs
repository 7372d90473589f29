/*
 * Implements the Android Firebase service with empty bodies, so Init, Register and Unregister do
 * nothing and no listener is ever held or called.
 */
namespace fenlevio.application
{
	public class MockAndroidFirebaseService : IAndroidFirebaseService, IInjectable
	{
		public MockAndroidFirebaseService ( )
		{
		}

		public void Init ( )
		{
		}

		public void Register ( IFirebaseListener listener )
		{
		}

		public void Unregister ( IFirebaseListener listener )
		{
		}
	}
}
