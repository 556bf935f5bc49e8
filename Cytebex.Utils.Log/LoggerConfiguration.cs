/*
 * Holds the settings that Logger.Initialize reads to create its report manager; they must be
 * assigned before that call.
 */
using System;

namespace Cytebex.Utils.Log
{
    public static class LoggerConfiguration
    {
        public static string ApplicationCode { get; set; }
        public static string InstanceID { get; set; }
        public static string Serial { get; set; }
        public static string RootFolder { get; set; }
        public static string UploadURL { get; set; }
        public static string UploadFullLogURL { get; set; }
        public static string UploadFormFileName { get; set; }
        public static Version ApplicationVersion { get; set; }
    }
}
