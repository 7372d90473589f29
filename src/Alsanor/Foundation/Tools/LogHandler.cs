/*
 * Severity levels for log messages, and the callback that receives each message with its level.
 */
namespace Alsanor.Foundation.Tools
{
	public enum SeverityId: int
	{
		NotSet  =  0,
		Debug   =  1,
		Info    =  2,
		Warning =  3,
		Error   =  4,
		Silent  =  5
	}

	public delegate void LogHandler( string message, SeverityId severity );
}
