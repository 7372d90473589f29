/*
 * Three states of a promise in a byte; Unfulfilled is 0 and so the default.
 */
namespace Promises
{
	public enum PromiseState : byte
	{
		Unfulfilled,
		Failed,
		Fulfilled
	}
}
