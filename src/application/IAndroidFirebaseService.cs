/*
 * Declares an injectable Firebase service with Init, and with register and unregister calls for
 * IFirebaseListener objects, which receive tokens through OnTokenReceived.
 */
using System.Net.NetworkInformation;
using fenlevio.foundation;

namespace fenlevio.application
{
    public interface IAndroidFirebaseService : IInjectable
    {
        void Init();
        void Register(IFirebaseListener listener);
        void Unregister(IFirebaseListener listener);
    }
}
