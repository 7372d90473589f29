/*
 * One ResourceRewards entry: each dropped bubble of colorGroup yields resourcesPerDroppedBubble of
 * resourceType.
 */
using System;
using fenlevio.gameplay.config;

namespace fenlevio.city.config
{
    [Serializable]
    public class ResourceColorGroupMapping
    {
        public Resource.Type resourceType;
        public ColorGroup colorGroup;
        public float resourcesPerDroppedBubble;
    }
}
