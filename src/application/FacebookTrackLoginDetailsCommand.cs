/*
 * Requests the logged-in user's gender and age range from the Facebook Graph API and passes them
 * to the tracking service. Run starts the request only when logged in, then yields each frame
 * until the callback clears _isLoading, so the command ends after the response arrives. When not
 * logged in, it logs a warning and ends at once. The callback reads the result dictionary, falling
 * back to an empty gender and an age of -1, and tracks them under the keys "gender" and "ar".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using fenlevio.foundation;
using Facebook.Unity;

namespace fenlevio.application
{
    public class FacebookTrackLoginDetailsCommand : AsyncCommand
    {
        [Inject]
        protected IFacebookService _facebookService;
        [Inject]
        protected ITrackingService _trackingService;

        private bool _isLoading = false;

        public FacebookTrackLoginDetailsCommand()
        {
        }

        protected override IEnumerator Run()
        {
            if (_facebookService.LoginState == LoginState.LoggedIn)
            {
                _isLoading = true;
                FB.API("/me?fields=gender,age_range", HttpMethod.GET, OnLoadDataComplete);
            }
            else
            {
                SBDebug.LogWarning("Try to track facebook login details when not logged in", "LoginState = " + _facebookService.LoginState);
            }

            while (_isLoading == true)
            {
                yield return null;
            }
        }

        private void OnLoadDataComplete(IGraphResult result)
        {
            _isLoading = false;

            // An error is only recorded here; processing still continues, and the presence of the
            // result dictionary alone decides whether anything is tracked.
            if (result.Error != null)
            {
                SBDebug.AddBreadcrumb("FACEBOOK SERVICE: Failed to retrieve Facebook profile data: " + result.Error);
            }

            IDictionary<string, object> dict = result.ResultDictionary;
            if (dict != null)
            {
                object genderObj;
                dict.TryGetValue("gender", out genderObj);
                object ageObj;
                string gender = genderObj == null ? string.Empty : genderObj.ToString();
                dict.TryGetValue("age_range", out ageObj);
                int age = -1;
                if (ageObj != null)
                {
                    IDictionary ageMap = (IDictionary)ageObj;
                    string minKey = "min";
                    if (ageMap.Contains(minKey))
                    {
                        string minValue = ageMap[minKey].ToString();
                        // For age_range {"min": 21} this yields 21; a value that fails to parse
                        // makes TryParse set age to 0, not -1.
                        int.TryParse(minValue, out age);
                    }
                }

                var trackingData = new Dictionary<string, object>(StringComparer.Ordinal);
                trackingData["gender"] = gender;
                trackingData["ar"] = age;

                _trackingService.TrackFacebookDetails(trackingData);
            }
            else
            {
                SBDebug.AddBreadcrumb("FACEBOOK SERVICE: Failed to retrieve basic Facebook data: No result dictionary.");
            }
        }
    }
}
