/*
 * Keeps a purchase-in-progress overlay up for as long as a payment operation is running. Input is
 * locked only while the overlay scene loads.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class ShowInProgressWhilePaymentNotFinishedCommand : BaseAsyncCommand
    {
        [Inject] protected IBlockInputEngine _blockInputEngine;

        public Coroutine ExecuteAsync(PaymentOperation operation)
        {
            return StartCoroutine(Run(operation));
        }

        private IEnumerator Run(PaymentOperation operation)
        {
            string breadcrumb = "Show root: PurchaseInProgressRoot";
            SBDebug.AddBreadcrumb(breadcrumb);
            BlockInputToken blockToken = _blockInputEngine.LockInput(breadcrumb);
            
            LoadSceneAdditiveCommand<PurchaseInProgressRoot> loadSceneCommand = _commandFactory.Get<LoadSceneAdditiveCommand<PurchaseInProgressRoot>>();
            yield return loadSceneCommand.ExecuteAsync(null);
            _blockInputEngine.UnlockInput(blockToken);
            
            var purchaseInProgressRoot = loadSceneCommand.LoadedSceneRoot;
            // The overlay is loaded at once but asked to become visible only after 0.3 seconds.
            purchaseInProgressRoot.ShowAfterDelay(0.3f);

            // Checks the operation once per frame until hasFinished is set.
            while (!operation.hasFinished)
            {
                yield return null;
            }

            // The root is looked up again rather than reusing the loaded reference, and hiding is
            // skipped when no instance is found.
            purchaseInProgressRoot = SceneRoot.GetInstance<PurchaseInProgressRoot>();
            if (purchaseInProgressRoot != null)
            {
                purchaseInProgressRoot.Hide();
                SBDebug.AddBreadcrumb("Hide root: PurchaseInProgressRoot");
            }
        }
    }
}
