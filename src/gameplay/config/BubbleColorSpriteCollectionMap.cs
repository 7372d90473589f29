/*
 * A Unity asset, creatable from the Bubble Art menu, that holds one sprite collection per bubble
 * color and returns the collection matching a given BubbleColor; each color handled by the switch
 * has its own inspector field.
 */
using System;
using UnityEngine;

namespace fenlevio.gameplay.config
{
    [Serializable, CreateAssetMenu(fileName = "BubbleColorSpriteCollectionMap",
        menuName = "Bubble Art/Bubble Color Sprite Collection Map")]
    public class BubbleColorSpriteCollectionMap : ScriptableObject
    {
        public SpriteCollection blueBubbleCollection;
        public SpriteCollection greenBubbleCollection;
        public SpriteCollection orangeBubbleCollection;
        public SpriteCollection pinkBubbleCollection;
        public SpriteCollection purpleBubbleCollection;
        public SpriteCollection redBubbleCollection;
        public SpriteCollection yellowBubbleCollection;
        public SpriteCollection blackBubbleCollection;

        /// <summary>
        /// Returns whatever the matching field holds, which is null if that field was never
        /// assigned in the asset.
        /// </summary>
        public SpriteCollection GetCollection(BubbleColor color)
        {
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
                case BubbleColor.Black:
                    return blackBubbleCollection;
            }

            // Reached only for color values with no case above, for example an integer cast to
            // BubbleColor that the enum does not name.
            throw new UnityException("Cannot find collection for BubbleColor=" + color);
        }
    }
}
