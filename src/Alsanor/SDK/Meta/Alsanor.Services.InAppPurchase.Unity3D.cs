using System;
using Alsanor.SDK.Meta;

namespace Alsanor.SDK.Meta {
    /// <summary>
    /// Discover information about this package via the Package
    /// </summary>
    public static class Alsanor_Services_InAppPurchase_Unity3D {
        /// <summary>
        /// The Package's Name: Alsanor.Services.InAppPurchase.Unity3D
        /// </summary>
        public static readonly string name = "Alsanor.Services.InAppPurchase.Unity3D";

        /// <summary>
        /// The Package's Version: 2.1.16
        /// </summary>
        public static readonly string version = "2.1.16";
    }
}
