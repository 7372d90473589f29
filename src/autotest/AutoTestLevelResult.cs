/*
 * Records a level test's state, level name, message and executed lines; the setters are private,
 * so only this class can assign them.
 */
using System.Collections.Generic;

namespace fenlevio.autotest
{
	public class AutoTestLevelResult
	{
		public enum ResultState
		{
			None,
			Success,
			Error
		}

		public ResultState State { get; private set; }
		public string LevelName { get; private set; }
		public string Message { get; private set; }
		public List<string> ExecutedLines { get; private set; }
	}
}
