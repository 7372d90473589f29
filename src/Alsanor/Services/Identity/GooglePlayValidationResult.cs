/*
 * Three outcomes of a Google Play validation: error, invalid or valid, stored as 0 to 2.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Services.Identity
{
    internal enum GooglePlayValidationResult : int {
        Error = 0,
        Invalid = 1,
        Valid = 2
    }
}
