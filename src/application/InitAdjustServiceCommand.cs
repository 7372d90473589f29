using fenlevio.foundation;

namespace fenlevio.application
{
	/// <summary>
	/// Starts attribution tracking; runs after every context load, and the service ignores the
	/// repeats.
	/// </summary>
	public class InitAdjustServiceCommand : BaseCommand
	{
		[Inject]
		protected IAdjustService _adjustService;

		[Inject]
		protected ITrackingService _trackingService;

		public void Execute()
		{
			try
			{
				_adjustService.Init(_trackingService);
			}
			catch (System.Exception ex)
			{
				SBDebug.LogError(ex, "Error initializing Adjust SDK");
			}
		}
	}
}
