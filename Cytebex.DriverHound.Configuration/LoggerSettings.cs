/*
 * Points the shared logger at this product: its code, this machine's instance ID, the given
 * serial, the resolved log folder, the upload address and the product version. It then starts the
 * logger once all of these are set.
 */
using System;
using Cytebex.Utils.Log;

namespace Cytebex.DriverHound.Configuration
{
    public class LoggerSettings
    {
        public const string ApplicationCode = "DH";
        public const string UploadFullLogURL = "http://dh.product-vendor.example/Reporting/log.upload";
        public const string UploadFormFileName = "logfile";
        public const string DPInstLogsPath = @"";

        /// <summary>
        /// Sets up the log of a program of the product (after AppPathes.ApplicationPath is set),
        /// with the licence key it runs under.
        /// </summary>
        public static void InitializeLogger(string serial)
        {
            LoggerConfiguration.ApplicationCode = ApplicationCode;
            LoggerConfiguration.InstanceID = AppPathes.InstanceID;
            LoggerConfiguration.Serial = serial;
            // GetPath creates the folder when it is needed.
            LoggerConfiguration.RootFolder = AppPathes.GetPath(ItemType.LoggerFolderPath);
            LoggerConfiguration.UploadFullLogURL = UploadFullLogURL;
            LoggerConfiguration.UploadFormFileName = UploadFormFileName;
            // Throws if the registry holds a ProductVersion that Version cannot parse.
            LoggerConfiguration.ApplicationVersion = new Version(AppSettings.ProductVersion);
            // Runs last, so the logger starts with every value above already in place.
            Logger.Initialize();
        }
    }
}
