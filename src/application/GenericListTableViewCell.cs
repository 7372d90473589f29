/*
 * A row cell of the generic list. Its button dispatches the item name and index that the table
 * controller last assigned to it, which change each time the cell is reused for another row.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using Alsanor.Signals;

namespace fenlevio.application
{
    public class GenericListTableViewCell : TableViewCell
    {
        public Button startButton;
        public Text   label;

        public string itemName;
        public int itemIndex = 0;
        
        public Signal< string , int > buttonPressedSignal = new Signal< string , int>();

        private void Awake()
        {
            startButton.onClick.AddListener( HandleButtonPressed );
        }

        private void HandleButtonPressed()
        {
            buttonPressedSignal.Dispatch( itemName , itemIndex );
        }

    }
}
