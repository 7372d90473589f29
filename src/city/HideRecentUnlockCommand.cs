using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
    /// <summary>
    /// After a first win we show the player an unlock animation.
    /// After the city engine build the map we play the animation to unlock the level just beaten.
    /// </summary>
    public class HideRecentUnlockCommand : BaseCommand {

        [Inject]
        protected CityModel _cityModel;
        [Inject]
        protected ICityEngine _cityEngine;

        public HideRecentUnlockCommand() {
        }

        /// <summary>
        /// The next node is locked again only after a first win, so the unlock animation can play
        /// for it later. Null results do nothing.
        /// </summary>
        public void Execute(GameplayResultsParameters results) {
            if (results != null) {
                NodePath nodePath = _cityModel.GetNextLevelNode(results.startParameters.tierPath.nodePath);
                if (nodePath.IsValid() && results.isFirstWin) {
                    _cityEngine.SetLevelLock(nodePath, true, true);
                }
            }
        }
    }
}
