/*
 * Base scene root for map UI tabs that, after the base post-construct hook, injects dependencies
 * into the subclass's Content and turns label font localization off.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public abstract class BaseMapUITabRoot : SceneRoot
    {
        [Inject]
        protected Injector _injector;
        
        public abstract IMapUITabContent Content { get; }

        public override void OnPostConstruct()
        {
            base.OnPostConstruct();
            _injector.Inject(Content);
        }

        protected override bool HasLabelFontsLocalization => false;
    }
}
