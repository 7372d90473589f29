namespace fenlevio.gameplay
{
    /// <summary>
    /// Bubble colors in order; code relies on their indices.
    /// </summary>
    public enum BubbleColor
    {
        Blue,
        Green,
        Orange,
        Pink,
        Purple,
        Red,
        Yellow,
        Black   // Must be the last one, or indices within bubbleColorsOrder and bubbleQueue order will be wrong
    }
}
