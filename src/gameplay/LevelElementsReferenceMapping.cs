using System.Collections.Generic;

namespace fenlevio.gameplay
{
   /// <summary>
   /// This class is purposed for mapping elements with references by their element id to their respective runtime data object that holds the reference for it.
   /// </summary>
   public class LevelElementsReferenceMapping
   {
       /// <summary>
       /// Keys are element ids from the level config, not list indices. One instance is shared
       /// across a single level build: earlier builders fill it and later ones read it, and indexer
       /// reads throw on a missing id.
       /// </summary>
       public Dictionary<int, GridNodeData> createdGridNodes = new Dictionary<int, GridNodeData>();
       public Dictionary<int, BubbleData> createdBubbles = new Dictionary<int, BubbleData>();
       public Dictionary<int, SlidingBouncerData> createdSlidingBouncers = new Dictionary<int, SlidingBouncerData>();
       public Dictionary<int, ObjectiveCollectibleData> createdCollectibles = new Dictionary<int, ObjectiveCollectibleData>();
       public Dictionary<int, GameplayStoryElementData> createdStoryElements = new Dictionary<int, GameplayStoryElementData>();
       public Dictionary<int, FireObjectiveFlammableData> createdObjectiveFlammable = new Dictionary<int, FireObjectiveFlammableData>();
       public Dictionary<int, GridGroupBlock> createdGridGroupBlocks = new Dictionary<int, GridGroupBlock>();
   }
}
