/*
 * Contract for any object that returns a call-information string on request.
 */
namespace Alsanor.Coroutines
{
	public interface CallInfoProvider
	{
		string GetCallInfo();
	}
}
