/*
 * Receives app links from two tracking stacks and acts on each by its event type. A "gift" link
 * carrying a code adds a GiftLinkProcess component to this object. An "open" link opens its url
 * parameter with the user id filled in. Init wires both handlers and starts a once-a-second poll,
 * which asks the active stack to check for links only while IsCheckingForAppLinks is set and the
 * tracking service reports ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Alsanor.Services.Tracking;
using Alsanor.Services.Tracking.Calls;
using Alsanor.Services.TrackingV2.LifeCycle;
using UnityEngine;
using Alsanor.Services.TrackingV2;
using Alsanor.Services;
using static Alsanor.Services.SBS;
using ITrackingService = Alsanor.Services.TrackingV2.ITrackingService;
using System.Web;

namespace fenlevio.application
{
	public class GiftLinksService : MonoBehaviour, IGiftLinksService, IInjectable
	{
		private ITrackingService _trackingService;
		
		public bool IsCheckingForAppLinks { get; set; }

		public void Init(ITrackingService trackingService)
		{
			_trackingService = trackingService;
			Alsanor.Services.Tracking.Calls.AppLinks.OnAppLink += ProcessAppLink;
			Alsanor.Services.TrackingV2.Calls.AppLinks.OnAppLink += ProcessAppLink;
			// The coroutine belongs to this MonoBehaviour, so polling stops if its object is
			// disabled or destroyed.
			StartCoroutine(CheckAppLinkRoutine());
		}
		
		private IEnumerator CheckAppLinkRoutine()
		{
			var waitInstruction = new ReusableWaitForSecondsRealtime(1.0f);

			while (true)
			{
				if (IsCheckingForAppLinks && _trackingService.IsApplicationReady())
				{
					if (_trackingService.IsV2Enabled())
					{
						TrackingLifeCycleDispatcher.CheckAppLinks();
					}
					else
					{
						Alsanor.Services.Tracking.LifeCycle.TrackingLifeCycleDispatcher.CheckAppLinks();
					}
				}
				// One wait object is reused on every pass, so the endless loop allocates nothing
				// per tick.
				yield return waitInstruction;
			}
		}

		public void CI_TestGiftLink(string code)
		{
			CreateGiftLinkProcess(code);
		}
		
		private void ProcessAppLink(string applink)
		{
			// The Uri constructor throws on a relative or malformed string, and the exception
			// reaches whoever raised the event.
			Uri uri = new Uri(applink);
			string weIdentifier = GetEventType(uri);
			if (weIdentifier == "gift")
			{
				NameValueCollection query = HttpUtility.ParseQueryString(uri.Query);
				string code = query.Get("code");

				if (!string.IsNullOrEmpty(code))
				{
					CreateGiftLinkProcess(code);
				}
			}
			else if (weIdentifier == "open")
			{
				NameValueCollection query = HttpUtility.ParseQueryString(uri.Query);
				string url = query.Get("url");

				// Only an address on the app link's own origin (scheme, host and port) is opened: any
				// other would be an open redirect sending the user id elsewhere.
				if (!string.IsNullOrEmpty(url) && Uri.TryCreate(url, UriKind.Absolute, out Uri target) && target.GetLeftPart(UriPartial.Authority) == uri.GetLeftPart(UriPartial.Authority))
				{
					string userId = Authentication.GetUserContext().user_id;
					// The placeholder is replaced in the raw url string with the URL-escaped user
					// id.
					string urlWithUserId = url.Replace("[sbs_id_value]", WWW.EscapeURL(userId));
					UnityEngine.Application.OpenURL(urlWithUserId);
				}
			}
		}
	
		private void CreateGiftLinkProcess(string code)
		{
			SBDebug.AddBreadcrumb("GIFTLINKS: creating process for " + code);
			// Each call adds a new component, so a repeated code yields a separate process.
			GiftLinkProcess giftLinkProcess = gameObject.AddComponent<GiftLinkProcess>();
			giftLinkProcess.Init(code);
		}

		private static string GetEventType(Uri uri)
		{
			if (uri.Scheme.Equals("http") || uri.Scheme.Equals("https") && uri.Segments.Length > 0)
			{
				return uri.Segments[uri.Segments.Length - 1];
			}
			return uri.Host;
		}
	}
}
