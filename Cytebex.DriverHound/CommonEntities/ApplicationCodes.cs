namespace Cytebex.DriverHound.CommonEntities
{
    /// <summary>
    /// Provides constants for the current application consumer ids
    /// </summary>
    public struct ApplicationCodes
    {
        /// <summary>
        /// Consumer id that matches every application.
        /// </summary>
        public const string All = "all";

        public const string DriverHound = "driverhound";        
    }
}
