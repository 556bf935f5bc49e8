namespace Cytebex.Common.BurningUtility.Devices
{
    /// <summary>
    /// A disc recorder. Index is its place in the disc master's list of recorders.
    /// </summary>
    public interface IBurningDevice
    {
        int Index { get; }
    }
}
