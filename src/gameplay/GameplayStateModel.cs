/*
 * Holds gameplay state shared by the objects it is injected into. EndGameplayStateChangeCommand
 * rebuilds the list and set fields wholesale, using isDirty and lockCount to decide when.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class GameplayStateModel : IInjectable
    {
        public BubbleData activeShotBubble;
        /// <summary>
        /// Unlike activeShotBubble, this is kept across rebuilds until a newer Active bubble
        /// replaces it.
        /// </summary>
        public BubbleData lastShotBubble;
        public bool isDirty;
        public int lockCount;
        public int afterBubbleShotLockCount;
        public List<ITimeoutable> fallingTimeoutables = new List<ITimeoutable>();
        /// <summary>
        /// The bubbles among fallingTimeoutables.
        /// </summary>
        public List<BubbleData> fallingBubbles = new List<BubbleData>();
        public List<BubbleData> onScreenBubbles = new List<BubbleData>();
        public List<BubbleData> completelyOnScreenBubbles = new List<BubbleData>();
        public BubbleColorHashSet completelyOnScreenColors = new BubbleColorHashSet();
        public List<PowerUpData> activePowerUps = new List<PowerUpData>();
    }
}
