namespace fenlevio.gameplay
{
    /// <summary>
    /// Lifecycle stage of a bubble.
    /// </summary>
    public enum BubbleState
    {
        /// <summary>
        /// A bubble is shot, then sits in the grid, and may then fall or be destroyed.
        /// </summary>
        Shot,
        Grid,
        Falling,
        Destroyed,
        CHARGING,
        FLOATING,
        NEGBUBBLE,
        Present,
        Ready,
        /// <summary>
        /// The shot in flight: the same value as Shot.
        /// </summary>
        Active = Shot
    }
}
