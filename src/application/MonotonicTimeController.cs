/*
 * Keeps the inventory's monotonic time reference fresh. Once constructed, it starts a coroutine
 * that waits for the inventory and then applies an UpdateMonotonicTimeTransaction every five
 * real-time seconds until deconstructed.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;
using Coroutine = UnityEngine.Coroutine;

namespace fenlevio.application
{
  public class MonotonicTimeController : BaseController
  {
    [Inject] protected UserDataModel _userDataModel;
    [Inject] protected IDateTimeService _dateTimeService;
    [Inject] protected ICoroutineRunner _coroutineRunner;
    
    private Coroutine _autoUpdateRoutine;

    protected override void OnPostConstruct()
    {
      _autoUpdateRoutine = _coroutineRunner.StartRoutine(UpdateRoutine());
    }

    protected override void OnDeconstruct()
    {
      // Clearing the handle stops a second deconstruct from stopping the routine again.
      if (_autoUpdateRoutine != null)
      {
        _coroutineRunner.StopRoutine(_autoUpdateRoutine);
        _autoUpdateRoutine = null;
      }
    }

    private IEnumerator UpdateRoutine()
    {
      const float DELAY_SECONDS = 5f;
      float startTime = Time.realtimeSinceStartup;
      while (_userDataModel.GetInventory() == null)
      {
        yield return null;
      }
      
      float currentTime = Time.realtimeSinceStartup;
      // The first update comes no sooner than five seconds after start. If the inventory is ready
      // at 2s, the routine waits 3s more; if it is ready at 6s, the update runs at once.
      float actualStartupDelay = DELAY_SECONDS - (currentTime - startTime);
      if (actualStartupDelay > 0f)
      {
        yield return new WaitForSecondsRealtime(actualStartupDelay);
      }

      // One reusable wait object serves every pass of the loop.
      var waitForSecondsRealtime = new ReusableWaitForSecondsRealtime(DELAY_SECONDS);
      
      while (true)
      {
        _userDataModel.ModifyInventory(new UpdateMonotonicTimeTransaction(_dateTimeService));
        yield return waitForSecondsRealtime;
      }
    }
  }
}
