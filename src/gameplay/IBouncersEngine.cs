/*
 * Declares an injectable engine contract that creates and destroys bouncers, string bouncers and
 * their connections, and reads a bouncer's position and a reactive bouncer's radius.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public interface IBouncersEngine : IBaseEngine, IInjectable
	{
		/// <summary>
		/// The create calls take value objects nested in BouncersEngine, while the destroy and
		/// query calls take the data records.
		/// </summary>
		void CreateBouncer(BouncersEngine.CreateBouncerVO bouncer);
		void CreateStringBouncer(BouncersEngine.CreateStringBouncerVO bouncer);
		void CreateStringBouncerConnection(StringBouncerConnectionData stringBouncerConnection);
		void DestroyBouncer(BouncerData bouncerData);
		void DestroyStringBouncer(StringBouncerData stringBouncerData);
		void DestroyStringBouncerConnection(StringBouncerConnectionData stringBouncerConnectionData);
		Vector3 GetBouncerPosition(BouncerData bouncerData);
		void StartReactiveBouncerPulseAnimation(BouncerData bouncerData);
		float GetRadiusOfReactiveBouncer(BouncerData bouncerData);
	}
}
