/*
 * Enumerates how a highlight accepts taps: anywhere (0) or only inside the highlight (1).
 */
namespace fenlevio.application
{
    public enum HighlightInteractivity
    {
        TapAnywhere = 0,
        TapInHighlight
    }
}
