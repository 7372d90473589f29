/*
 * Timer engine that exposes a Signal named as a per-second update.
 */
using fenlevio.foundation;
using Alsanor.Signals;
namespace fenlevio.application
{
	
	public interface ITimerServiceEngine : IBaseEngine, IInjectable
	{
		Signal perSecondUpdateSignal{ get; } 
	}
	
}
