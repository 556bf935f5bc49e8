/*
 * Marks a driver entry in the ignore lists by its inherited name and code.
 */
namespace Cytebex.DriverHound.CommonEntities
{
    public class IgnoredDriver : IgnoredItem
    {
    }
}
