/*
 * Serializable config holding one batch size, defaulting to 10.
 */
using System;

namespace fenlevio.application
{
	[Serializable]
	public class BatchTrackingConfig : IConfig
	{
		public int batchSize = 10;
	}
}
