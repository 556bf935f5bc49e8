/*
 * Name and code shared by ignored devices and drivers; IgnoreManager matches entries by these.
 */
namespace Cytebex.DriverHound.CommonEntities
{
    public abstract class IgnoredItem
    {
        public string Name { get; set; }
        public string Code { get; set; }
    }
}
