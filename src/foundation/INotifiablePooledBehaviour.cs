/*
 * Callback hook for pooled behaviours; OnSpawned takes no arguments, so any per-spawn state must
 * already live on the implementer.
 */
namespace fenlevio.foundation
{
    public interface INotifiablePooledBehaviour
    {
        void OnSpawned();
    }
}
