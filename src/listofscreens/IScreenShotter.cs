/*
 * Contract for taking a screenshot and reporting whether screenshot mode is active.
 */
using Alsanor.Foundation;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Signals;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.listofscreens
{
	public interface IScreenShotter
	{
		bool IsInScreenshotMode { get; }
		void TakeScreenshot();
	}
}
