/*
 * Loads the logged-in player's first name and friend list into the Facebook model. One request
 * fetches the player and the first page of friends. While a response has a next page and an after
 * cursor, and the page limit is not reached, the next friends page is requested and appended. Run
 * polls a loading flag that is cleared once a response arrives without a further request, so the
 * awaiting caller resumes only after the last page.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using fenlevio.foundation;

namespace fenlevio.application {
    public class FacebookLoadUserDataCommand : AsyncCommand {
        [Inject]
        protected FacebookModel _facebookModel;
        [Inject]
        protected IFacebookService _facebookService;
        /// <summary>
        /// Set by the first request and cleared by FinishLoading. When the user is not logged in it
        /// is never set, so Run ends at once.
        /// </summary>
        private bool _isLoading;
        /// <summary>
        /// Counts follow-up pages received. With the limit of 10, counts 0 through 9 each allow one
        /// more request, so at most 10 pages follow the first response.
        /// </summary>
        private int _loadedPageCount;
        private const int MAX_PAGE_REQUESTS = 10;

        public FacebookLoadUserDataCommand() {}

        protected override IEnumerator Run() {
            if(_facebookService.LoginState == LoginState.LoggedIn) {
                _isLoading = true;
                FB.API("/me?fields=id,first_name,friends.fields(first_name,id)", HttpMethod.GET, OnLoadDataComplete);
            } else {
                SBDebug.LogWarning("Try to get facebook data when not logged in", $"LoginState = {_facebookService.LoginState}");
            }
            
            while(_isLoading) {
                yield return null;
            }
        }

        private void OnLoadDataComplete(IGraphResult result) {
            bool isWaitingForNextPage = false;

            // Reset so that each execution counts follow-up pages from zero.
            _loadedPageCount = 0;
            
            // An error only adds a breadcrumb; the result dictionary is still parsed if it is
            // present.
            if(result.Error != null) {
                SBDebug.AddBreadcrumb("FACEBOOK SERVICE: Failed to retrieve basic Facebook data: " + result.Error);
            }
        
            var resultData = result.ResultDictionary;
            if(resultData != null) {
                object playerName;
                if(resultData.TryGetValue("first_name", out playerName)) {
                    _facebookModel.playerData = new FacebookUserData(_facebookService.UserId, playerName.ToString());
                }
                
                // Cleared only when a result dictionary arrived, so a failed request keeps the
                // friends already in the model, such as those restored from the cache.
                _facebookModel.friendDataList.Clear();
                
                object friendsResult;
                if(resultData.TryGetValue("friends", out friendsResult)) {
                    // In this first response the friends sit under "friends". Follow-up pages from
                    // /me/friends carry "data" and "paging" at the top level, so the next-page
                    // handler passes the whole dictionary.
                    isWaitingForNextPage = ParseFriendsFromResponseResult((IDictionary<string, object>)friendsResult);
                }
            } else {
                SBDebug.AddBreadcrumb("FACEBOOK SERVICE: Failed to retrieve basic Facebook data: No result dictionary.");
            }
            
            // While another page is pending, FinishLoading is deferred and Run keeps waiting.
            if(!isWaitingForNextPage) {
                FinishLoading();
            }
        }

        private void OnLoadNextFriendPageComplete(IGraphResult result) {
            bool isWaitingForNextPage = false;
            
            // Incremented before parsing, so the limit check sees how many follow-up pages have
            // arrived.
            _loadedPageCount++;

            if(result.Error != null) {
                SBDebug.AddBreadcrumb("FACEBOOK SERVICE: Failed to retrieve next page of friend data: " + result.Error);
            }
        
            var resultData = result.ResultDictionary;
            if(resultData != null) {
                isWaitingForNextPage = ParseFriendsFromResponseResult(resultData);
            } else {
                SBDebug.AddBreadcrumb("FACEBOOK SERVICE: Failed to retrieve next page of friend data: No result dictionary.");
            }
            
            if(!isWaitingForNextPage) {
                FinishLoading();
            }
        }
        
        private bool ParseFriendsFromResponseResult(IDictionary<string, object> friendsResult) {
            bool isWaitingForNextPage = false;

            object resultData;
            if(friendsResult.TryGetValue("data", out resultData)) {
                var friendDataList = new System.Collections.Generic.List<FacebookUserData>();
                var list = (System.Collections.Generic.IList<object>)resultData;
                for(int i = 0; i < list.Count; ++i) {
                    var friendData = (System.Collections.Generic.IDictionary<string, object>)list[i];
                    
                    object idObject;
                    object firstNameObject;
                    // Entries missing either id or first_name are skipped.
                    if(friendData.TryGetValue("id", out idObject) && friendData.TryGetValue("first_name", out firstNameObject)) {
                        string fbUserId = (string)idObject;
                        string firstName = (string) firstNameObject;
                        friendDataList.Add(new FacebookUserData(fbUserId, firstName));
                    }
                }
                _facebookModel.friendDataList.AddRange(friendDataList);
            }

            object pagingResult;
            if(friendsResult.TryGetValue("paging", out pagingResult)) {
                System.Collections.Generic.IDictionary<string, object> paginationResults = (System.Collections.Generic.IDictionary<string, object>)pagingResult;
                object next;
                object cursorsResult;
                if(paginationResults.TryGetValue("next", out next) && paginationResults.TryGetValue("cursors", out cursorsResult)) {
                    System.Collections.Generic.IDictionary<string, object> cursorsResults = (System.Collections.Generic.IDictionary<string, object>)cursorsResult;
                    object after;
                    // Once the limit is reached, no further page is requested even if more are
                    // reported, and the friends gathered so far are kept.
                    if(cursorsResults.TryGetValue ("after", out after) && _loadedPageCount < MAX_PAGE_REQUESTS) {
                        isWaitingForNextPage = true;
                        // The next page is requested with the "after" cursor. The "next" entry is
                        // only checked for presence.
                        FB.API("/me/friends?fields=first_name,id&after=" + (string) after, HttpMethod.GET, OnLoadNextFriendPageComplete);
                    }
                }
            }
            
            return isWaitingForNextPage;
        }
        
        private void FinishLoading() {
            _isLoading = false;
        }
    }
}
