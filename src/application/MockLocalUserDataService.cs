/*
 * Implements the local user data service contract with empty methods, so calls to initialize,
 * save, load or reset inventory and progress have no effect and leave the model untouched.
 */
using fenlevio.gameplay;
using fenlevio.foundation;
using UnityEngine;

namespace fenlevio.application {
    public class MockLocalUserDataService : ILocalUserDataService, IInjectable {
        public MockLocalUserDataService() {}
        
        public void Init() { }
        
        public void SaveInventory() { }
        
        public void SaveProgress() { }

        public void LoadInventory() { }
        
        public void LoadProgress() { }
        
        public void CI_Reset() { }
    }
}
