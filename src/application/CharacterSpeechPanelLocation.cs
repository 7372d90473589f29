/*
 * Enumerates four screen positions for a character speech panel, from Bottom to Top.
 */
namespace fenlevio.application
{
    public enum CharacterSpeechPanelLocation
    {
        Bottom,
        Middle,
        MiddleTop,
        Top

    }
}
