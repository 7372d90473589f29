/*
 * A thin wrapper over the table controller that shows items without index prefixes and
 * re-dispatches cell presses through itemPressedSignal. The forwarding listener is added on enable
 * and removed on disable, so presses made while it is disabled reach no subscriber.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Signals;

namespace fenlevio.application
{
    public class GenericListView : MonoBehaviour
    {
        public GenericListTableViewController tableViewController;
        public readonly Signal<string, int> itemPressedSignal = new Signal<string, int>();

        private void OnEnable()
        {
            tableViewController.buttonPressedSignal.AddListener( HandleButtonPressed );
        }

        private void OnDisable()
        {
            tableViewController.buttonPressedSignal.RemoveListener( HandleButtonPressed );
        }

        public void ShowItems(List<string> itemNames , bool isInitialCall)
        {
            tableViewController.ShowItems( itemNames , isInitialCall , false );
        }

        public void HandleButtonPressed(string itemName , int itemIndex)
        {
            itemPressedSignal.Dispatch( itemName , itemIndex );
        }
    }
}
