namespace Cytebex.Common.BurningUtility
{
    /// <summary>
    /// Raised once the disc has been written.
    /// </summary>
    public delegate void BurningCompleted();

    public delegate void BurningError(BurningException ex);

    /// <summary>
    /// percent is 0 to 100.
    /// </summary>
    public delegate void BurningProggressChanged(int percent);
}
