/*
 * Holds the user's inventory and progress objects and routes every change through transaction
 * objects, whose Execute is applied to the held object. Each successful transaction sets the
 * matching dirty flag. MarkInventorySaved or MarkProgressSaved clears that flag again, so a saver
 * can check the flags, persist, then mark saved. The setters only swap the reference and leave the
 * dirty flags as they were.
 */
using System;
using UnityEngine;

namespace fenlevio.application
{
    /// <summary>
    /// Class to represent a part or all of the state of the user.
    /// </summary>
    public class UserDataModel : IInjectable
    {        
        private UserInventory _inventory;
        private UserProgress _progress;

		public UserDataModel()
        {
        }

		public bool IsInventoryDirty { get; private set; }

		public bool IsProgressDirty { get; private set; }

		/// <summary>
		/// Replacing the inventory leaves IsInventoryDirty untouched, so a pending dirty state
		/// carries over to the new object.
		/// </summary>
		public void SetInventory(UserInventory inventory)
        {
            _inventory = inventory;
        }

        public void SetProgress(UserProgress progress)
        {
            _progress = progress;
        }

        public UserInventory inventory { get { return _inventory; } }

        public UserProgress progress { get { return _progress; } }

        public IUserInventoryReadonly GetInventory()
        {
            return _inventory;
        }

        public IUserProgressReadonly GetProgress()
        {
            return _progress;
        }

        /// <summary>
        /// The dirty flag is set only after Execute returns, so a transaction that throws leaves
        /// the flag unchanged. With no inventory set, the transaction is skipped and only a warning
        /// is logged.
        /// </summary>
        public void ModifyInventory(BaseInventoryTransaction transaction)
        {
            if (_inventory != null) {
                transaction.Execute (_inventory);
				this.IsInventoryDirty = true;
			} else {
                SBDebug.LogWarning("UserInventory is null while trying to execute an inventory transaction", transaction.GetType().Name);    
            }
        }

        public virtual void ModifyProgress(BaseProgressTransaction transaction)
        {
            if (_progress != null) {
                transaction.Execute (_progress);
				this.IsProgressDirty = true;
			} else {
                SBDebug.LogWarning("UserProgress is null while trying to execute a progress transaction", transaction.GetType().Name);    
            }
        }

        /// <summary>
        /// Pruning does not set IsProgressDirty, so removed entries are persisted only if another
        /// change marks progress dirty.
        /// </summary>
        public void PruneProgress(DateTime verifiedServerTime)
        {
            UserProgress.PruneOldProgressEntries(verifiedServerTime, _progress);
        }

        public void MarkInventorySaved()
        {
            this.IsInventoryDirty = false;
        }

        public void MarkProgressSaved()
        {
            this.IsProgressDirty = false;
        }
    }

}
