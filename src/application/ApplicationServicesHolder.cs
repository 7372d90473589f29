/*
 * Exposes four injected services to scene code through read-only properties, so scripts that are
 * not injected can reach them by finding the single holder via FindInstance.
 */
using UnityEngine;

namespace fenlevio.application
{
	public class ApplicationServicesHolder : MonoBehaviour, IInjectable
	{
		[Inject]
		protected ConfigService _configService;
		
		[Inject]
		protected ITrackingService _trackingService;
		
		[Inject]
		protected IPaymentService _paymentService;
		
		[Inject]
		protected UserDataModel _userDataModel;


		public ConfigService ConfigService
		{
			get { return _configService; }
		}


		public ITrackingService TrackingService
		{
			get { return _trackingService; }
		}


		public IPaymentService PaymentService
		{
			get { return _paymentService; }
		}


		public UserDataModel UserDataModel
		{
			get { return _userDataModel; }
		}


		/// <summary>
		/// Searches the loaded scene objects on each call and returns null when no holder exists.
		/// </summary>
		public static ApplicationServicesHolder FindInstance()
		{
			return GameObject.FindObjectOfType<ApplicationServicesHolder>();
		}
	}
}
