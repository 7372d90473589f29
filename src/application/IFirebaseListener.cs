/*
 * Declares the callback that objects registered with IAndroidFirebaseService implement to receive
 * a token string.
 */
namespace fenlevio.application
{
    public interface IFirebaseListener
    {
        void OnTokenReceived(string token);
    }
}
