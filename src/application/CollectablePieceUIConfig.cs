/*
 * Holds the lookup tables that CollectablePiece reads to style a puzzle piece by rarity, by size
 * and position, by piece state and by row state. Each getter scans its list with List.Find and
 * returns the first entry whose keys match, or null when none does. Callers that dereference the
 * result therefore need a matching entry in the asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    [Serializable]
    public class CollectablePieceRarityUIConfigEntry
    {
        public CollectionsRarity rarity;
        public Color rarityBgColor;
        public Color rarityTintColor;
        public Texture rarityPattern;
        public Sprite raritySprite;
    }
    
    [Serializable]
    public class CollectablePieceViewUIConfigEntry
    {
        public CollectablePiecePosition position;
        public CollectablePieceSize size;
        public float height;
        /// <summary>
        /// Vertical pixel offset; it is also divided by gridPixelScale to seed the texture V offset
        /// for MiddleTop and MiddleBottom pieces.
        /// </summary>
        public float pivotY;
        public float offsetY;
    }
    
    [Serializable]
    public class CollectablePieceStateUIConfigEntry
    {
        public CollectablePieceState state;
        public float puzzleStrength;
    }
    
    [Serializable]
    public class CollectionRowViewUIConfigEntry
    {
        public CollectionRowState state;
        public float scale;
        public float puzzleStrength;
    }
        
    [Serializable]
    [CreateAssetMenu(menuName = "Collections/Create Collectable Piece UI Config file", fileName = "CollectablePieceUIConfig.asset")]
    public class CollectablePieceUIConfig : ScriptableObject
    {
        /// <summary>
        /// Together with puzzlePixelScale this forms the ratio CollectablePiece uses for texture
        /// tiling: with the defaults, 256 / 1280 gives 0.2 per piece.
        /// </summary>
        public float gridPixelScale = 1280;
        public float puzzlePixelScale = 256;
        public Color grayscaleColor;
        public Material puzzleMaterial;
        
        /// <summary>
        /// Order matters only when two entries share a rarity, since Find stops at the first match.
        /// </summary>
        public List<CollectablePieceRarityUIConfigEntry> puzzleRarityEntries;
        public List<CollectablePieceViewUIConfigEntry> puzzleViewEntries;
        public List<CollectablePieceStateUIConfigEntry> puzzleStateEntries;
        public List<CollectionRowViewUIConfigEntry> puzzleRowViewEntries;

        public CollectablePieceRarityUIConfigEntry GetDescriptionForItemRarity(CollectionsRarity rarity)
        {
            return puzzleRarityEntries.Find(e => e.rarity == rarity);
        }
        
        public CollectablePieceViewUIConfigEntry GetDescriptionForItemView(CollectablePieceSize size, CollectablePiecePosition position)
        {
            // Both size and position must match; an entry with the right size but a different
            // position is skipped.
            return puzzleViewEntries.Find(e => e.size == size && e.position == position);
        }
        
        public CollectablePieceStateUIConfigEntry GetDescriptionForItemState(CollectablePieceState state)
        {
            return puzzleStateEntries.Find(e => e.state == state);
        }
        
        public CollectionRowViewUIConfigEntry GetDescriptionForRowView(CollectionRowState state)
        {
            return puzzleRowViewEntries.Find(e => e.state == state);
        }
    }
}
