/*
 * Controller context for the list of screens, adding no bindings beyond those that
 * BaseControllerContext maps.
 */
using fenlevio.foundation;

namespace fenlevio.listofscreens {
    public class ListOfScreensContext : BaseControllerContext {

        #region Constructor

        public ListOfScreensContext(ContextView view, Context parent = null)
            : base(view, parent) {

        }

        #endregion

        #region Container

        protected override void MapBindings() {
            base.MapBindings();
        }

        #endregion
    }
}
