/*
 * Pooled cannon bubble component whose SetColor hands the color to its appearance component's
 * Setup.
 */
namespace fenlevio.gameplay
{
    using UnityEngine;
    using fenlevio.foundation;

    [SelectionBase]
    public class CannonBubbleBehaviour : DataBehaviour<CannonBubbleData>
    {
        public BubbleAppearanceBehaviour appearance;

        public void SetColor(BubbleColor color)
        {
            appearance.Setup(color);
        }
    }
}
