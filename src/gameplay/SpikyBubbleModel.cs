/*
 * Shared list of live spiky bubbles that the toggle command walks and the controller prunes.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class SpikyBubbleModel : IInjectable
    {
        public List<SpikyBubbleData> spikyBubbles = new List<SpikyBubbleData> ();
    }
}
