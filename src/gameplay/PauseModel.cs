using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Stack of the reasons gameplay is paused or slowed; the reason pushed last wins.
	/// </summary>
	public class PauseModel : IInjectable
	{
		private readonly List<PauseReason> _pauseReasons = new List<PauseReason>();

		/// <summary>
		/// Set while fireworks play, so the chain reaction slow motion is not applied to them.
		/// </summary>
		public bool isChainReactionEffectDisabledByFireworks;

		/// <summary>
		/// The reason on top of the stack, None when nothing pauses gameplay.
		/// </summary>
		public PauseReason CurrentPauseReason
		{
			get { return _pauseReasons.Count == 0 ? PauseReason.None : _pauseReasons[_pauseReasons.Count - 1]; }
		}

		public void PushPauseReason(PauseReason reason)
		{
			_pauseReasons.Add(reason);
		}

		/// <summary>
		/// Removes the latest push of this reason, wherever it sits in the stack; a reason that was
		/// never pushed is ignored.
		/// </summary>
		public void PopPauseReason(PauseReason reason)
		{
			var index = _pauseReasons.LastIndexOf(reason);
			if (index >= 0)
			{
				_pauseReasons.RemoveAt(index);
			}
		}
	}
}
