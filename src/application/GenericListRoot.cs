/*
 * A modal list picker that shows a list of strings, narrows it with a case-insensitive substring
 * search, and dismisses with the chosen item. The search field filters when editing ends, and the
 * clear button restores the full list. The back button dismisses with a UserAction that holds null
 * and -1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class GenericListRoot : ModalSceneRoot<GenericListRoot.UserAction>
    {
        public GenericListView listView;
        public InputField      searchInputField;
        public Button          searchClearButton;
        public Button          backButton;
        
        private List<string>   _allItems = new List<string>();
        
        /// <summary>
        /// Result of the modal. A selectedItem of null with a selectedItemIndex of -1 means the
        /// user backed out.
        /// </summary>
        public class UserAction
        {
            public string selectedItem       = null;
            public int    selectedItemIndex  = -1;
        }

        public override void OnPostConstruct()
        {
            // Passing true as the initial call means the table is not reloaded by this call.
            listView.ShowItems( GetFilteredItems( string.Empty ) , true );
            listView.itemPressedSignal.AddListener( HandleItemSelected );
            
            backButton.onClick.AddListener( HandleBackButtonPressed );
            searchClearButton.onClick.AddListener( HandleSearchClearButtonPressed );
            searchInputField.onEndEdit.AddListener( HandleSearchButtonEndEdit );
        }
        
        public void Configure( List<string> allItems )
        {
            _allItems = allItems;
            listView.ShowItems( GetFilteredItems(string.Empty) , true );
        }

        private void HandleBackButtonPressed()
        {
            HandleBackButton();
        }
        protected override bool HandleBackButton()
        {
            Dismiss( new UserAction() );
            return true;
        }

        /// <summary>
        /// itemIndex is the row in the currently filtered list, not the position in the list given
        /// to Configure.
        /// </summary>
        private void HandleItemSelected( string itemName , int itemIndex)
        {
            UserAction action = new UserAction { selectedItem = itemName , selectedItemIndex = itemIndex };
            Dismiss( action );
        }

        private void HandleSearchClearButtonPressed()
        {
            searchInputField.text = string.Empty;
            listView.ShowItems( GetFilteredItems( string.Empty ) , false );
        }
        
        private void HandleSearchButtonEndEdit( string inputText )
        {
            listView.ShowItems( GetFilteredItems( inputText ) , false );
        }

        private List<string> GetFilteredItems( string filterText )
        {
            // An empty filter matches every item, because IndexOf of an empty string returns 0.
            // For example, "ab" matches both "Cab" and "ABC".
            List<string> matches = _allItems.FindAll( l => l.IndexOf( filterText , System.StringComparison.OrdinalIgnoreCase ) >= 0);
            return matches;
        }
    }
}
