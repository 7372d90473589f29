/*
 * Declares Init, paired save and load calls for inventory and for progress, and CI_Reset.
 */
namespace fenlevio.application
{
    public interface ILocalUserDataService : IInjectable
    {
        void Init();
        void SaveInventory();
        void SaveProgress();
        void LoadInventory();
        void LoadProgress();
        void CI_Reset();
    }
}
