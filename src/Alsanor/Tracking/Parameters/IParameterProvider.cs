using System.Collections.Generic;

namespace Alsanor.Tracking.Parameters
{
    /// <summary>
    /// Parameter provider interface.
    /// Inherit from the interface to your class to add parameters to a parameters dictionary.
    /// </summary>
    public interface IParameterProvider
    {
        /// <summary>
        /// Adds the parameters to the dictionary.
        /// </summary>
        void AddParametersTo(Dictionary<string, object> data);
    }
}
