/*
 * Contract for reactive bouncers: creation from a value object, removal, Spine character setup, an
 * on-screen test against a given top Y, activation, and a signal named for activation.
 */
using UnityEngine;
using fenlevio.foundation;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
	public interface IReactiveBouncersEngine
	{
		void CreateBouncer (ReactiveBouncersEngine.CreateBouncerVO bouncer);
		void DestroyBouncer (ReactiveBouncerData bouncerData);
		void SetupWithSpineCharacter (SpineCharacterWrapper character);
		bool IsBouncerOnScreen (ReactiveBouncerData bouncerData, float screenTopY);
		void ActivateBouncer (ReactiveBouncerData bouncerData);
		Signal<ReactiveBouncerData> OnBouncerActivate { get; }
	}
}
