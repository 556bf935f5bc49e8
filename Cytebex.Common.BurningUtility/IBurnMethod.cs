namespace Cytebex.Common.BurningUtility
{
    /// <summary>
    /// One way of burning (BurnMethods), which BurningUtil burns with.
    /// </summary>
    public interface IBurnMethod : IBurningUtil
    {
    }
}
