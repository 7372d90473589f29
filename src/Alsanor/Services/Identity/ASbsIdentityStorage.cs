/*
 * Links a social identity to the backend user through chained network coroutines and switches the
 * local user id when the backend points to another account. AssociateOnSbs branches on the first
 * response into one of three paths: creating a user and retrying, merging ids through an update
 * request, or returning an immediate result. The only state is a per-instance ETag cache keyed by
 * request path, which is written after association responses and read before an update is sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBS;
using Alsanor.Coroutines;
using Alsanor.Foundation.Json;
using Alsanor.Services.Core.Network;
using Alsanor.Services.Core.Network.Unity;
using Alsanor.Utils;

namespace Alsanor.Services.Identity
{
	/// <summary>
	/// Serializable record; AssociateOnSbs reads its providerId and userId.
	/// </summary>
	[Serializable]
	public class Identity
	{
        public string userId;
        public string providerId;
        public string accessToken;
	}

	public class SbsIdentityService
	{
		private readonly ISbsNetworking _networking;

		//request path is the cache-key, the etag value is the cache-value
		private readonly Dictionary<string, string> _requestCache;

		public SbsIdentityService(ISbsNetworking networking)
		{
			this._networking = networking;
			_requestCache = new Dictionary<string, string>();
		}

		/// <summary>
		/// A 403 checks whether another account owns this social id, a 412 or 428 may signal a
		/// merge, and a 204 is a plain success; any other code gives AssociationError.
		/// </summary>
		public IEnumerator<IdentityResult> AssociateOnSbs(Identity identity, int timeout = 20)
		{
			SbsRequest request = _networking.RequestFactory.CreateCreateGenericSocialAssociationSbsRequest(identity.providerId, Authentication.GetUserContext(), identity.userId, timeout);

			return _networking.Send(request).ContinueWith(response =>
            {
				// Stored before branching, so a later update request to the same path can send
				// this ETag.
				CacheEtag(response, request);
				if ((int)response.StatusCode == 403)
				{
					IdentityUserIdsResponse mergeConflictResult = response.ParseBody<IdentityUserIdsResponse>();
					// A null OtherSocialIds list counts as empty; the first entry matching the
					// identity's user id supplies the account to switch to.
					var matches = new List<IdentityUserIdsResponse.IdentityUserIdsResponseOtherIdsEntry>(mergeConflictResult.OtherSocialIds ?? Enumerable.Empty<IdentityUserIdsResponse.IdentityUserIdsResponseOtherIdsEntry>()).FindAll(entry => entry.SocialNetworkId == identity.userId);
					if (matches.Count == 0)
					{
						// try to create new user and associate social id
						return CreateNewUserAndAssociate(identity);
					}
					else
					{
						//SUCCESS Change user account as social id already has a registerd user that can be reassigned
						string newUserId = matches[0].UserId;
						UpdateLocalSbsUserId(newUserId);
						return Coroutines.Coroutines.Yield(IdentityResult.MergeSuccessUserIdChanged);
					}
				}
				else
				{
					if(IsPossibleMergeConflict (response))
					{
						IdentityUserIdsResponse mergeConflictResult = response.ParseBody<IdentityUserIdsResponse>();
						// With current user C, ids [B, C] mean a conflict and go to MergeUser,
						// while [C, B] count as already associated.
						if (IsMergeConflict(mergeConflictResult))
						{
							return MergeUser(identity.providerId, identity.userId, mergeConflictResult, timeout);
						}
						else
						{
							return Coroutines.Coroutines.Yield(IdentityResult.AssociationSuccess);
						}
					}
					else
					{
						//204: POST was successful, association was performed
						if ((int)response.StatusCode == 204)
						{
							return Coroutines.Coroutines.Yield(IdentityResult.AssociationSuccess);
						}
					}
				}

				return Coroutines.Coroutines.Yield(IdentityResult.AssociationError);
            });   
		}

		/// <summary>
		/// On success this switches to the new user_id and restarts AssociateOnSbs under it with
		/// the default timeout; a failed creation gives AssociationError.
		/// </summary>
		private IEnumerator<IdentityResult> CreateNewUserAndAssociate(Identity identity)
		{
			SbsRequest createUser = _networking.RequestFactory.CreateNewUserRequest(Authentication.GetUserContext());

			return _networking.Send(createUser).ContinueWith(createUserResponse =>
            {
				if (createUserResponse.HasError())
				{
					return Coroutines.Coroutines.Yield(IdentityResult.AssociationError);
				}
				IDictionary<string, JSONNode> createUserResult = createUserResponse.ParseBody();
				UpdateLocalSbsUserId(createUserResult["user_id"].AsString());
				return AssociateOnSbs(identity);
			});
		}

		/// <summary>
		/// With backend ids [A, B, A] and current user C, the merged list is [A, B, C]; on
		/// MergeSuccess the local id becomes A and MergeSuccessUserIdChanged is returned, while
		/// other results pass through unchanged.
		/// </summary>
		private IEnumerator<IdentityResult> MergeUser(string providerId, string userId, IdentityUserIdsResponse result, int timeout)
		{
			List<String> mergedUserIds = MergeUserIdsWithLocal(result.UserIds);
			return UpdateUserIds(providerId, userId, mergedUserIds, timeout).ContinueWith(updateResponse =>
            {
				if(updateResponse == IdentityResult.MergeSuccess)
				{
					string userIdToBeUsed = mergedUserIds[0];
					if (userIdToBeUsed != Authentication.GetUserContext().user_id)
					{
						UpdateLocalSbsUserId(userIdToBeUsed);
						return IdentityResult.MergeSuccessUserIdChanged;
					}
				}
				return updateResponse;
			});
		}

		private IEnumerator<IdentityResult> UpdateUserIds(string providerId, string userId, List<String> userIds, int timeout)
		{
			SbsRequest request = _networking.RequestFactory.CreateUpdateGenericSocialAssociationSbsRequest(providerId, Authentication.GetUserContext(), userId, userIds, timeout);

			// Attaches the ETag cached for this exact path, if there is one.
			if (_requestCache.ContainsKey(request.Path))
			{
				request.ETag = _requestCache[request.Path];
			}

			return _networking.Send(request).ContinueWith(response =>
            {
				if ((int)response.StatusCode == 204)
				{
					return Coroutines.Coroutines.Yield(IdentityResult.MergeSuccess);
				}
				return Coroutines.Coroutines.Yield(IdentityResult.MergeError);
            });
		}

		private void CacheEtag(SbsResponse response, SbsRequest request)
		{
			if (ResponseIsValid(response))
			{
				this._requestCache[request.Path] = response.ETag;
			}
		}

		//cheack for http code 412 because it might happen that the Auth-header is not set because of special offers (uses a focus_call)
		//428 is the code for merges that appear inspite of the header injections
		private static bool IsPossibleMergeConflict(SbsResponse response)
		{
			return (int)response.StatusCode == 412 || (int)response.StatusCode == 428;
		}

		/// <summary>
		/// An empty id list always counts as a conflict; otherwise only the first listed id is
		/// compared with the current user id.
		/// </summary>
		private static bool IsMergeConflict(IdentityUserIdsResponse result)
		{
			if (result.UserIds.Length == 0)
			{
				return true;
			}

			string currentGlobalUserId = Authentication.GetUserContext().user_id;
			string targetUserId = result.UserIds [0];
			return currentGlobalUserId != targetUserId;
		}

		/// <summary>
		/// Keeps the backend order without duplicates and appends the current id if it is missing,
		/// so the current id comes first only when the backend list is empty or already starts with
		/// it.
		/// </summary>
		private static List<String> MergeUserIdsWithLocal(string[] associatedUsers)
		{
			List<String> userList = new List<String>();
			for (int i = 0; i < associatedUsers.Length; i++)
			{
				string associatedUser = associatedUsers[i];
				if (!userList.Contains(associatedUser))
				{
					userList.Add(associatedUser);
				}
			}

			//also add local (current) id to enforce association with its user
			string currentGlobalUserId = Authentication.GetUserContext().user_id;
			if (!userList.Contains(currentGlobalUserId))
			{
				userList.Add(currentGlobalUserId);
			}

			return userList;
		}

		private static void UpdateLocalSbsUserId(String userId)
		{
			Log.Info("Change to new SBS user: " + userId);
			SBS.Authentication.UpdateUserId(userId);
		}

		private static bool ResponseIsValid(SbsResponse response)
		{
			return response != null && !response.Exceptions.Any();
		}
	}
}
