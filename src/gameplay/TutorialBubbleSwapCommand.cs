namespace fenlevio.gameplay
{
    /// <summary>
    /// Shows the full bubble swap tutorial dialog: the light variant's command with the light
    /// flag off.
    /// </summary>
    public class TutorialBubbleSwapCommand : LightTutorialBubbleSwapCommand
    {
        protected override bool IsLight
        {
            get { return false; }
        }
    }
}
