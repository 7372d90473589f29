/*
 * Serializable config holding one value: the hours a life request stays blocked.
 */
using System;

namespace fenlevio.application
{
	[Serializable]
	public class AppRequestsConfig : IConfig
	{
		public int blockLifeRequestHours = 12;
	}
}
