/*
 * A serializable struct for a customization item: its string id, a flag for use in an event, an
 * integer price and the NodePath that unlocks it.
 */
using System;
using fenlevio.city;

namespace fenlevio.application
{
    [Serializable]
    public struct CharacterCustomizationItem
    {
        public string id;
        public bool isUsedInEvent;
        public int price;
        public NodePath unlockNode;
    }
}
