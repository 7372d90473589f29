using System;

namespace fenlevio.gameplay.config
{
    /// <summary>
    /// Class used to define a transformable which has no binary representation of its own yet.
    /// </summary>
    [Serializable]
	public class PendingMigrationConfig : BaseTransformableConfig
    {
        /// <summary>
        /// The info text has no binary representation and is lost on a byte round-trip.
        /// </summary>
        public string infoText;

		public PendingMigrationConfig() {}
	}
}
