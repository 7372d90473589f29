/*
 * Shows a Google Play login button when a feature flag allows it, then polls the social login
 * state every frame to keep the label and interactivity current. Setup must run first, because
 * ShowGooglePlayButtonIfEnabled reads both the flags and the service.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GooglePlayLoginButton : MonoBehaviour
{
    public Button googlePlayLoginButton;
    public TextMeshProUGUI googlePlayLoginLabel;

    private fenlevio.FeatureFlags _featureFlags;
    private fenlevio.ISocialIdentityService _socialIdentityService;

    public void Setup(fenlevio.FeatureFlags featureFlags, fenlevio.ISocialIdentityService socialIdentityService)
    {
        _featureFlags = featureFlags;
        _socialIdentityService = socialIdentityService;
    }

    /// <summary>
    /// Calls to this method are removed at compile time unless UNITY_ANDROID is defined, so on
    /// other platforms the button keeps its scene state.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_ANDROID")]
    public void ShowGooglePlayButtonIfEnabled()
    {
        if (_featureFlags.googlePlayOnFirstScreen)
        {
            gameObject.SetActive(true);
            googlePlayLoginButton.onClick.AddListener(() => { _socialIdentityService.Login(); });
            StartCoroutine(UpdateGooglePlayButtonRoutine());
        }
    }

    void UpdateGooglePlayButton()
    {
        var loginState = _socialIdentityService.LoginState;

        googlePlayLoginButton.interactable = (loginState != fenlevio.LoginState.LoggingIn);

        if (loginState == fenlevio.LoginState.LoggingIn)
        {
            googlePlayLoginLabel.text = fenlevio.L.Format(LocaKeys.SETTINGS_logging_in);
        }
        else if (loginState == fenlevio.LoginState.LoggedIn)
        {
            // Deactivating the object also stops the coroutine started on it, so polling ends once
            // login succeeds.
            gameObject.SetActive(false);
        }
        else
        {
            googlePlayLoginLabel.text = fenlevio.L.Format(LocaKeys.SETTINGS_login);
        }
    }

    IEnumerator UpdateGooglePlayButtonRoutine()
    {
        while (true)
        {
            UpdateGooglePlayButton();
            yield return null;
        }
    }
}
