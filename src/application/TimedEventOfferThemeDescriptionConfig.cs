/*
 * ScriptableObject asset holding the background sprites of an offer event theme.
 */
using UnityEngine;

namespace fenlevio.application
{
    public class TimedEventOfferThemeDescriptionConfig : ScriptableObject
    {
        public Sprite backgroundFill;
        public Sprite backgroundImage;
    }
}
