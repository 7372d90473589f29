/*
 * Facebook service whose Initialize, Login and Logout do nothing; login state and user id are
 * freely settable, it starts logged out, and its two completion signals are created but never
 * dispatched in this class.
 */
using UnityEngine;
using Alsanor.Foundation.Json;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.listofscreens
{
	public class MockFacebookService : IFacebookService
	{
		public LoginState LoginState { get; set; }

		public string UserId { get; set; }

		public MockFacebookService()
		{
			LoginCompleteSignal = new Alsanor.Signals.Signal();
			LogoutCompleteSignal = new Alsanor.Signals.Signal();

			this.LoginState = LoginState.LoggedOut;

		}

		#region IFacebookService implementation

		public void Initialize ()
		{
		}

		public void Login()
		{
		}

		public void Logout()
		{
		}

		public Alsanor.Signals.Signal LoginCompleteSignal { get; private set; }

		public Alsanor.Signals.Signal LogoutCompleteSignal { get; private set; }

		#endregion
	}
}
