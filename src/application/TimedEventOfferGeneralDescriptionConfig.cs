/*
 * ScriptableObject asset type for offer event general descriptions; it declares no fields.
 */
using UnityEngine;

namespace fenlevio.application
{
    public class TimedEventOfferGeneralDescriptionConfig : ScriptableObject
    {
        public TimedEventOfferGeneralDescriptionConfig()
        {
        }
    }
}
