/*
 * Three-stage initialization state, with NotInitialized as the default zero value.
 */
namespace fenlevio.application
{
	public enum InitializationState
	{
		NotInitialized,
		Initializing,
		Initialized
	}
}
