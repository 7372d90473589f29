// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms.ILocalUser (Unity engine): no game service here; the local user is never signed in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    internal class SignedOutUser : ILocalUser
    {
        public string id => "0";
        public bool authenticated => false;

        /// <summary>Sign-in is refused.</summary>
        public void Authenticate(Action<bool> callback)
        {
            callback?.Invoke(false);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static readonly ILocalUser User = new SignedOutUser();

        public static ILocalUser localUser => User;

        public static void ShowAchievementsUI()
        {
        }

        /// <summary>Not signed in: the report fails.</summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            callback?.Invoke(false);
        }
    }
}
