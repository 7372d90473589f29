/*
 * Contract for string bouncers and the connections between them, each created and destroyed
 * through its own pair of calls.
 */
using UnityEngine;
using fenlevio.foundation;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
	public interface IStringBouncersEngine : IBaseEngine
	{
		void CreateBouncer (StringBouncersEngine.CreateBouncerVO bouncer);
		void CreateConnection (StringBouncerConnectionData stringBouncerConnection);
		void DestroyBouncer (StringBouncerData stringBouncerData);
		void DestroyConnection (StringBouncerConnectionData stringBouncerConnectionData);
	}
}
