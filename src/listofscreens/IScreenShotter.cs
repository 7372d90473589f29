using Alsanor.Foundation;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using Alsanor.Signals;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.uifoundation;

namespace fenlevio.listofscreens
{
	/// <summary>
	/// Takes screenshots.
	/// </summary>
	public interface IScreenShotter
	{
		/// <summary>
		/// Shows whether screenshot mode is active.
		/// </summary>
		bool IsInScreenshotMode { get; }
		void TakeScreenshot();
	}
}
