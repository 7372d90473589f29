namespace fenlevio.gameplay
{
    /// <summary>
    /// Sizes run from smallest to largest; M is first and the default.
    /// </summary>
    public enum PowerUpSize
    {
        M,
        L,
        XL
    }
}
