using System.Diagnostics;
using UnityEngine;
using Alsanor.Services;
using static Alsanor.Services.SBS;
using fenlevio.foundation;

namespace fenlevio.application
{
  /// <summary>
  /// Resets the local user data, logs out, clears the request cache
  /// and resets the application. Shouldn't be used in release.
  /// </summary>
  public class ResetUserCommand : BaseCommand
  {
    [Inject] protected ILocalUserDataService _localUserDataService;

    /// <summary>
    /// The whole call, including its arguments, is compiled out unless SPIRIT_BUBBLES_CI is
    /// defined.
    /// </summary>
    [Conditional("SPIRIT_BUBBLES_CI")]
    public void CI_Execute()
    {
      _localUserDataService.CI_Reset();
      Authentication.Logout();
      // Logout comes before clearing cached requests and resetting the app.
      KeyValueStore.ClearRequestCache();
      ApplicationController.Reset();
    }
  }
}
