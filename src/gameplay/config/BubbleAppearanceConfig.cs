/*
 * Unity ScriptableObject asset holding one sprite collection per bubble color in seven public
 * fields, and returning the one that matches a given color.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Assertions;
using Random = UnityEngine.Random;

namespace fenlevio.gameplay.config
{
    [Serializable]
    public class BubbleAppearanceConfig : ScriptableObject
    {
        public SpriteCollection blueBubbleCollection;
        public SpriteCollection greenBubbleCollection;
        public SpriteCollection orangeBubbleCollection;
        public SpriteCollection pinkBubbleCollection;
        public SpriteCollection purpleBubbleCollection;
        public SpriteCollection redBubbleCollection;
        public SpriteCollection yellowBubbleCollection;

        public SpriteCollection GetCollection(BubbleColor color)
        {
            // Only the seven listed colors map to a field; any other BubbleColor value throws
            // UnityException naming that color.
            switch (color)
            {
                case BubbleColor.Blue:
                    return blueBubbleCollection;
                case BubbleColor.Green:
                    return greenBubbleCollection;
                case BubbleColor.Orange:
                    return orangeBubbleCollection;
                case BubbleColor.Pink:
                    return pinkBubbleCollection;
                case BubbleColor.Purple:
                    return purpleBubbleCollection;
                case BubbleColor.Red:
                    return redBubbleCollection;
                case BubbleColor.Yellow:
                    return yellowBubbleCollection;

                default:
                    throw new UnityException("Cannot find collection for BubbleColor=" + color);
            }
        }
    }
}
