/*
 * Declares an injectable service that unlocks an achievement by string id and shows the
 * achievement user interface.
 */
namespace fenlevio
{
    public interface IAchievementsService : IInjectable
    {
        void Unlock(string id);
        void ShowAchievementUI();
    }
}
