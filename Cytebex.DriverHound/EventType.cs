namespace Cytebex.DriverHound
{
    /// <summary>
    /// Specifies event type associated with an application, installation, or device driver.
    /// </summary>
    internal enum EventType
    {
        /// <summary>
        /// Marks the beginning of system-initiated activity that may not be nested. Use the END_NESTED_SYSTEM_CHANGE event type to mark the corresponding end of activity.
        /// </summary>
        BeginNestedSystemChange = 102,
        /// <summary>
        /// Marks the beginning of system-initiated activity. Use the END_SYSTEM_CHANGE event type to mark the corresponding end of activity.
        /// </summary>
        BeginSystemChange = 100,
        /// <summary>
        /// Marks the end of system-initiated and potentially nested activity. You must supply a BEGIN_NESTED_SYSTEM_CHANGE event type to mark the beginning of activity.
        /// </summary>
        EndNestedSystemChange = 103,
        /// <summary>
        /// Marks the end of system-initiated activity. You must supply a BEGIN_SYSTEM_CHANGE event type to mark the beginning of activity.
        /// </summary>
        EndSystemChange = 101
    }
}
