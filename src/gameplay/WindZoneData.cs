using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    /// <summary>
    /// Hex gameplay wind zone data object.
    /// Keeps data about specific wind zone instance
    /// </summary>
    public class WindZoneData : BehaviourData<WindZoneBehaviour>, ICullableData
    {
        #region Public fields

        /// <summary>
        /// Direction of the force
        /// </summary>
        public WindZoneConfig.Direction direction;
        
        /// <summary>
        /// Force of the wind zone
        /// </summary>
        public float force;

        #endregion

        #region ICullableData implementation

        /// <summary>
        /// Set by WindZoneEngine.Create after the behaviour is configured, with the lower edge of
        /// the zone.
        /// </summary>
        public PhysicsCullingInfo PhysicsCullingInfo
        {
            get; 
            set;
        }
        
        #endregion
    }
}
