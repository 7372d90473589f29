/*
 * Tests two service helpers with no signed-in Graph user and no push token. The friends-list pager
 * requests a next page only when the paging data names one, and the Android token request ends in
 * a warning with no token.
 */
using System.Collections.Generic;
using Facebook.Unity;
using fenlevio.application;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("engine")]
    public class ServicesTests
    {
        /// <summary>
        /// Builds a paging object shaped like a Graph friends answer: it always has an after
        /// cursor, and has a next link only when hasNext is set.
        /// </summary>
        static Dictionary<string, object> Page(bool hasNext)
        {
            var paging = new Dictionary<string, object> { { "cursors", new Dictionary<string, object> { { "after", "QVFI" } } } };
            if (hasNext) paging["next"] = "https://graph.example/me/friends?after=QVFI";
            return new Dictionary<string, object> { { "paging", paging } };
        }

        [Fact]
        public void NextFriendsPageIsRequestedOnlyWhenThereIsOneAndTheSignedOutGraphAnswersAnError()
        {
            PlayerLoop.Reset();
            IGraphResult answer = null;
            Assert.True(FacebookAPIHelper.RetrieveNextPageOfAPIResult(Page(true), "me/friends?fields=id", r => answer = r));
            Assert.True(PlayerLoop.RunUntil(() => answer != null, 3));
            Assert.False(string.IsNullOrEmpty(answer.Error));

            // This callback would clear answer, so answer still being set two frames later shows
            // that no request was made.
            Assert.False(FacebookAPIHelper.RetrieveNextPageOfAPIResult(Page(false), "me/friends", r => answer = null));
            PlayerLoop.RunFrames(2);
            Assert.NotNull(answer);
        }

        [Fact]
        public void PushTokenRequestFailsWithoutAToken()
        {
            PlayerLoop.Reset();
            var warnings = new List<string>();
            Application.LogCallback log = (message, trace, type) => { if (type == LogType.Warning) warnings.Add(message); };
            Application.logMessageReceived += log;
            try
            {
                string token = null;
                new AndroidPushTokenGetter().RequestToken(t => token = t);
                Assert.True(PlayerLoop.RunUntil(() => warnings.Count > 0, 3));
                Assert.Contains("Google Cloud Messaging registration failed", warnings[0]);
                Assert.Null(token);
            }
            finally
            {
                // Removed in finally so that a failed assertion does not leave the handler
                // collecting other tests' warnings.
                Application.logMessageReceived -= log;
            }
        }
    }
}
