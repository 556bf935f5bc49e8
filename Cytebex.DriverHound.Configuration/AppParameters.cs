/*
 * Holds process-wide static switches recording whether automatic scanning is on and whether a
 * DevStorage backup, an index or a response is loaded, together with each loaded file's name.
 */
using System;

using System.Reflection.Emit;
using CommonUtils;
using Cytebex.Utils.Log;

namespace Cytebex.DriverHound.Configuration
{
    /// <summary>
    /// Every member is a static auto-property, so its value lasts only for the process and starts
    /// as false or null until some caller sets it.
    /// </summary>
    [Obsolete]
    public class AppParameters
    {
        /// <summary>
        /// Gets or sets whether the Automatic Scan feature is enabled or not.
        /// </summary>
        public static bool AutomaticScanEnabled { get; set; }

        /// <summary>
        /// Gets whether a DevStorage has been loaded or not.
        /// </summary>
        public static bool OpenBackup { get; set; }

        /// <summary>
        /// Gets/sets the DevStorage file name.
        /// </summary>
        public static string OpenBackupFile { get; set; }

        /// <summary>
        /// Gets whether an index has been loaded or not.
        /// </summary>
        public static bool OpenIndex { get; set; }

        /// <summary>
        /// Gets the filename of the loaded index.
        /// </summary>
        public static string OpenIndexFile { get; set; }

        /// <summary>
        /// Gets whether a response has been loaded or not.
        /// </summary>
        public static bool OpenResponse { get; set; }

        /// <summary>
        /// Gets the filename of a loaded response.
        /// </summary>
        public static string OpenResponseFile { get; set; }

    }
}
