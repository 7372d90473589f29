/*
 * Declares an injectable clock. Server time is set from outside and can be checked for
 * initialisation, and Now reads whichever DateTimeType the caller chooses.
 */
using System;
using fenlevio.foundation;

namespace fenlevio.application
{
    public interface IDateTimeService: IInjectable
    {
        void SetServerTime(DateTime timeOnServer);
        bool IsServerTimeInitialized();
        DateTime Now(DateTimeType type);
    }
}
