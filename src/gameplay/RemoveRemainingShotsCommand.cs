/*
 * Calls to CI_Execute compile only where SPIRIT_BUBBLES_CI is defined; it leaves two shots,
 * trimming the queue past its first two entries, so 5 queued become 2.
 */
using System.Diagnostics;
using fenlevio.foundation;

namespace fenlevio.gameplay {
	public class RemoveRemainingShotsCommand : BaseCommand {
		[Inject] protected CannonModel _cannonModel = null;
		[Inject] protected ICannonEngine _cannonEngine = null;

		[Conditional("SPIRIT_BUBBLES_CI")]
		public void CI_Execute() {
			_cannonModel.shotsLeft = 2;
			int shotsRemoved = _cannonModel.queue.Count - _cannonModel.shotsLeft;
			if (shotsRemoved > 0) _cannonModel.queue.RemoveRange(_cannonModel.shotsLeft, shotsRemoved);
			_cannonEngine.SetShotsLeftDisplay(_cannonModel.shotsLeft);
		}
	}
}
