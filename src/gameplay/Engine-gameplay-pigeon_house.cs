/*
 * Contract for the engine that creates, animates and removes pigeon houses, plus an enum naming
 * bubble positions around a house, used by DestroyJoints. DestroyHouse and FlyPigeonToNextHouse
 * return a Coroutine that callers can yield on to wait for them to finish.
 */
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public enum PigeonHouseBubblePosition
	{
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
		Bottom
	}

	public interface IPigeonHouseEngine : IBaseEngine
	{
		void SetupWithSpineCharacter (SpineCharacterWrapper spineCharacter);
		void CreateHouse (PigeonHouseData data, int gridX, int gridY);
		Coroutine DestroyHouse (PigeonHouseData data);
		void DestroyJoints (PigeonHouseData pigeonHouseData, PigeonHouseBubblePosition position);
		Vector2 GetHousePosition (PigeonHouseData data);
		void ActivatePigeonIdleAnimations (PigeonHouseData data);
		void PlayThrowHingeAnimation (bool toTheLeft);
		Coroutine FlyPigeonToNextHouse (PigeonHouseData data);
		void FlyPigeonOutOfTheScreen ();
		Signal<Vector2> ThrowHingeSignal { get; }
	}
}
