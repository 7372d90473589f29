// Stand-in for Alsanor.Services.Authentication (the maker's backend sign-in): a local user id, kept in PlayerPrefs.
using System;
using UnityEngine;

namespace Alsanor.Services.Authentication
{
    /// <summary>
    /// Who the backend calls are made for.
    /// </summary>
    public class UserContext
    {
        public string user_id;
    }

    /// <summary>
    /// No server: the user is a local id made on first use and kept until Logout.
    /// </summary>
    public class SbsAuthentication
    {
        private const string UserIdKey = "SBS_LOCAL_USER_ID";

        public UserContext GetUserContext()
        {
            var userId = PlayerPrefs.GetString(UserIdKey, string.Empty);
            if (string.IsNullOrEmpty(userId))
            {
                userId = Guid.NewGuid().ToString("N");
                UpdateUserId(userId);
            }
            return new UserContext { user_id = userId };
        }

        /// <summary>
        /// The local user always counts as signed in with the (absent) backend.
        /// </summary>
        public bool IsAuthenticated()
        {
            return !string.IsNullOrEmpty(GetUserContext().user_id);
        }

        public void UpdateUserId(string userId)
        {
            PlayerPrefs.SetString(UserIdKey, userId);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Forgets the user; the next call makes a new one.
        /// </summary>
        public void Logout()
        {
            PlayerPrefs.DeleteKey(UserIdKey);
            PlayerPrefs.Save();
        }
    }
}
