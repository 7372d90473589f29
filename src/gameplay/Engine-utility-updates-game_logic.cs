/*
 * Contract for the engine that broadcasts per-frame update signals, each carrying a float, with
 * switches for running and slow-motion state, plus PauseReason naming why gameplay may pause.
 */
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay;
using fenlevio.gameplay.config;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
	public enum PauseReason
	{
		None,
		Player,
		ChainReaction,
		GameLogic,
		Tutorial,
		RecievingExtraShots
	}

	public interface IUpdateEngine : IBaseEngine
	{
		void SetRunningState (bool runningState);
		void SetSlowMoState (bool sloMoState);
		Signal<float> UpdateSignal { get; }
		Signal<float> UnscaledUpdateSignal { get; }
		Signal<float> LateUpdateSignal { get; }
		Signal<bool> ApplicationPauseSignal { get; }
	}
}
