/*
 * Claims one gift link code with the server and stores the outcome in local history for later
 * display. Init stores the code and waits frame by frame until networking is initialised and the
 * user is authenticated, then sends a signed GET request for that code. The reply's status field
 * is mapped either to a stored reward payload or to a stored error type. The component destroys
 * itself after any outcome. Nothing here applies rewards; HandlePossibleGiftLinkResultsCommand
 * reads the saved lists.
 */
using UnityEngine;
using System.Collections;
using Alsanor.Coroutines;
using Alsanor.Core.Network;
using Alsanor.LitJSON;
using Alsanor.Services;

namespace fenlevio.application
{
	public class GiftLinkProcess : MonoBehaviour
	{
		public enum ErrorType : int
		{
			None = 0,
			Timeout = 1,
			Connection = 2,
			MalformedData = 3,
			Invalid = 4,
			Expired = 5,
			AlreadyClaimed = 6
		}
		
		private string _giftLinkCode = null;
		private SbsResponse _sbsResponse;

		public void Init(string code)
		{
			SBDebug.AddBreadcrumb("GIFTLINKS: setting up process for " + code);
			_giftLinkCode = code;
			StartCoroutine(WaitForAuthentication());
		}

		public void CleanupSelf()
		{
			// Destroys only this component, not its GameObject.
			Destroy(this);
		}

		IEnumerator WaitForAuthentication()
		{
			// Polls once per frame with no limit, so no request is sent if authentication never
			// completes.
			while(!SBS.IsInitialized || !SbsService.IsAuthenticated())
				yield return null;
			
			SendVerificationRequest();
		}

		void SendVerificationRequest()
		{
			SBDebug.AddBreadcrumb("GIFTLINKS: Have code and authenticated, ready to send validation request");
			
			// The response from Send goes to HandleVerificationSuccess. Any exception in the chain
			// goes to HandleVerificationError instead.
			Coroutines.Start(
				Coroutines.Catch(
					Coroutines.ContinueWith(
						SBS.Networking.Send(CreateVerificationRequest(_giftLinkCode)),
						(SbsResponse sbsResponse) => HandleVerificationSuccess(sbsResponse)),
					(System.Exception error) => HandleVerificationError(error)));
		}

		void HandleVerificationSuccess(SbsResponse response)
		{
			SBDebug.AddBreadcrumb("GIFTLINKS: examining response");
			// Anything other than a non-null response with an OK status code is recorded below as
			// a connection error.
			if (response != null && response.StatusCode == SbsNetworkingStatusCode.OK)
			{
				var j = response.ParseBody();

				if (j.TryGetValue("status", out var s))
				{
					var status = s.AsString();

					if (status == "ok")
					{
						SBDebug.AddBreadcrumb("GIFTLINKS: parsed response status OK");
						if (j.TryGetValue("rewards", out var rewardJSONnode))
						{
	                        // The rewards node is serialised back to text and mapped onto
	                        // GiftLinkPayload, whose fields are id and rewardsList.
	                        var payload = JsonMapper.ToObject<GiftLinkPayload>(rewardJSONnode.ToString());
	                        if (payload == null)
	                        {
	                            RecordErrorResult( ErrorType.MalformedData );
	                            SBDebug.LogError( "GIFTLINKS: Failed to parse giftlink payload",
	                                "Code: " + _giftLinkCode + " Json: " + rewardJSONnode );
	                        }
	                        else
	                        {
	                            RecordRewardResult( payload );
	                        }
						}
						else
						{
							RecordErrorResult(ErrorType.MalformedData);
							SBDebug.LogError("GIFTLINKS: no reward json found", "Code: " + _giftLinkCode);
						}
					}
					else if (status == "expired")
					{
						RecordErrorResult(ErrorType.Expired);
					}
					else if (status == "invalid")
					{
						RecordErrorResult(ErrorType.Invalid);
					}
					else if (status == "already_claimed")
					{
						RecordErrorResult(ErrorType.AlreadyClaimed);
					}
					else
					{
						// Any status other than ok, expired, invalid or already_claimed is treated
						// as malformed data.
						RecordErrorResult(ErrorType.MalformedData);
						SBDebug.LogError("GIFTLINKS: unexpected status received: " + status, "Code: " + _giftLinkCode);
					}
				}
				else
				{
					SBDebug.LogError("GIFTLINKS: no status found", "Code: " + _giftLinkCode);
					RecordErrorResult(ErrorType.MalformedData);
				}
			}
			else
			{
				if(response != null)
					SBDebug.LogWarning("GIFTLINKS: HttpStatusCode " + response.StatusCode, "Gift Link Code: " + _giftLinkCode);
				else
					SBDebug.LogError("GIFTLINKS: Recived null response");
				RecordErrorResult(ErrorType.Connection);
			}

			// Every branch above reaches this point, so a handled response always ends the
			// process.
			CleanupSelf();
		}

	    private void RecordErrorResult(ErrorType type)
	    {
	        LocalHistory.Instance.giftLinkResults.toBeShownErrors.Add(type);
	        LocalHistory.Save();
	    }

	    private void RecordRewardResult(GiftLinkPayload reward)
	    {
	        LocalHistory.Instance.giftLinkResults.toBeAppliedRewards.Add( reward );
	        LocalHistory.Save();
	    }

	    void HandleVerificationError(System.Exception error)
		{
			// Every exception is recorded as a timeout, whatever its cause.
			SBDebug.LogWarning(error.ToString(), "GIFTLINKS: Likely a timeout");
			RecordErrorResult(ErrorType.Timeout);
			CleanupSelf();
		}

		private SbsRequest CreateVerificationRequest(string code)
		{
			var request = new SbsRequest();
			request.Method = HttpMethod.GET;
			request.Protocol = "https";
			request.Host = "gls.gbs.alsanor.com";
			request.Path = $"/api/v1/gift/claim/{code}";
			request.UseSignature = true;
			request.UserContext = SBS.Authentication.GetUserContext();

			return request;
		}
	}
}
