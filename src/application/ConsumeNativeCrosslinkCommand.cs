/*
 * When the native crosslinks flag is on, fetches the current crosslink of the given type, tracks a
 * "show" event for it, marks it consumed and then has the service refresh that type. With the flag
 * off, or with no crosslink, it returns null.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.application
{
  public class ConsumeNativeCrosslinkCommand : BaseCommand
  {
    [Inject] protected ITrackingService _trackingService;
    [Inject] protected INativeCrosslinkService _nativeCrosslinkService;
    [Inject] protected FeatureFlags _featureFlags;

    public ConsumeNativeCrosslinkCommand()
    {
    }

    public NativeCrosslink Execute(NativeCrosslinkType type)
    {
      if (_featureFlags.nativeCrosslinks)
      {
        NativeCrosslink nc = _nativeCrosslinkService.GetCurrentNativeCrosslink(type);

        if (nc == null)
        {
          return null;
        }

        Dictionary<string, object> tracking = new Dictionary<string, object>();
        // The tracking data is gathered from the crosslink before it is marked consumed.
        nc.AddTrackingDataAndIncrementStep("show", tracking);
        _trackingService.TrackNativeCrosslinkEvent(tracking);

        nc.MarkConsumed();

        _nativeCrosslinkService.RefreshNativeCrosslink(type);

        return nc;
      }

      return null;
    }
  }
}
