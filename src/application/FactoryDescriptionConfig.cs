/*
 * A ScriptableObject asset giving each factory resource type an array of sprites indexed by tier.
 * The config finds the entry by type, and the entry's GetSprite then picks the sprite for a tier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{

    [Serializable]
    public class FactoryDescriptionConfigEntry
    {
        public Resource.Type type;
        public Sprite[] tierSprites;

        public Sprite GetSprite(int tierIndex)
        {
            // An empty array logs an error naming the factory type and returns null.
            if (tierSprites.Length == 0)
            {
                SBDebug.LogError("Tier sprites missing for factory " + type);
                return null;
            }

            // Valid indices run from 0 to Length-1. With 3 sprites, tier index 3 or -1 logs an
            // error and yields null.
            if (tierIndex < 0 || tierIndex > tierSprites.Length - 1)
            {
                SBDebug.LogError("Missing factory sprite for tier index " + tierIndex);
                return null;
            }

            return tierSprites[tierIndex];
        }
    }

    public class FactoryDescriptionConfig : ScriptableObject, IFactoryDescriptionConfig
    {
        public List<FactoryDescriptionConfigEntry> entries;

        public FactoryDescriptionConfigEntry GetDescriptionForType(Resource.Type type)
        {
            return entries.Find(e => e.type == type);
        }
    }
}
