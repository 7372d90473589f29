/*
 * Screen service that exposes a Signal for screen size changes.
 */
namespace fenlevio.application
{
	using UnityEngine;
	using Alsanor.Signals;

	public interface IScreenService : IInjectable
	{
		Signal ScreenSizeChangedSignal { get; }
	}
}
