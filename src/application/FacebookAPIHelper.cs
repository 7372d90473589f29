using Facebook.Unity;
using System.Collections.Generic;

namespace fenlevio.application {
    public static class FacebookAPIHelper {
        /// <summary>
        /// Check for pagination in response of paginated Facebook API result. If there are more pages of result, it returns true and call callback to retrieve next paginated result.
        /// </summary>
        /// <returns><c>true</c>, if another page was retrieved, <c>false</c> otherwise.</returns>
        /// <param name="result">the dictionary of the result from Facebook API. This dictionary must have a "paging" key.</param>
        /// <param name="request">the Facebook API request string. It should containt all the parameter of your original request, but without the after token.</param>
        /// <param name="callback">Callback for when the result is retrieved.</param>
        public static bool RetrieveNextPageOfAPIResult(IDictionary<string, object> result, string request, FacebookDelegate<IGraphResult> callback) {
            // Stays false unless a "paging" entry holds both "next" and an "after" cursor, so a
            // last page, or a result with no paging data, starts no request.
            bool hasMore = false;
            object pagingResult;
            if(result.TryGetValue("paging", out pagingResult)) {
                // Cast throws if "paging" is not a dictionary; callers must pass raw Graph result
                // dictionaries.
                IDictionary<string, object> paginationResults = (IDictionary<string, object>)pagingResult;
                object next;
                object cursorsResult;
                if(paginationResults.TryGetValue("next", out next) && paginationResults.TryGetValue("cursors", out cursorsResult)) {
                    IDictionary<string, object> cursorsResults = (IDictionary<string, object>)cursorsResult;
                    object after;
                    if(cursorsResults.TryGetValue ("after", out after)) {
                        hasMore = true;
                        // Picks the separator so the cursor joins the query string properly
                        // whether or not the request already has parameters.
                        string questionOrAmporsand = request.Contains("?") ? "&" : "?";
                        // The callback gets the next page, so a caller that keeps calling this
                        // from that callback walks through every page with no cap.
                        FB.API(request + questionOrAmporsand + "after=" + (string) after, HttpMethod.GET, callback);
                    }
                }
            }
            return hasMore;
        }
    }
}
