/*
 * Gives Facebook state panels a shared data provider: Configure stores it first, then calls the
 * OnConfigure hook, so subclasses can read it there.
 */
using UnityEngine;

namespace fenlevio.application
{
    public abstract class BaseFacebookStatePanel : MonoBehaviour
    {
        protected FacebookUIDataProvider FacebookUIDataProvider { get; private set; }

        public void Configure(FacebookUIDataProvider facebookUIDataProvider)
        {
            FacebookUIDataProvider = facebookUIDataProvider;
            OnConfigure();
        }

        protected virtual void OnConfigure() { }
    }
}
