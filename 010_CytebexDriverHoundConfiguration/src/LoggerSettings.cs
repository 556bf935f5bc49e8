namespace Cytebex.DriverHound.Configuration
{
    public class LoggerSettings
    {
        public const string ApplicationCode = "DH";
        public const string UploadFullLogURL = "http://dh.product-vendor.example/Reporting/log.upload";
        public const string UploadFormFileName = "logfile";
        public const string DPInstLogsPath = @"";
    
    }
}
