
/*
 * Generic contract that exposes only a read-only current state value.
 */
namespace fenlevio.application
{
	public interface IGiftLinkProcess<ProcessState, ErrorType>
	{
        ProcessState state { get; }
	}
}
