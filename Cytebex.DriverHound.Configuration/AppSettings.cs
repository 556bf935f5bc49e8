/*
 * Gathers fixed product settings: service and web page addresses, the upload form field name, the
 * icon file extension and a disk space threshold. It also gives the default culture and the
 * product version, which is read from the registry with a built-in fallback.
 */
using System;
using System.Globalization;
using CommonUtils;
using Cytebex.Utils.Log;

namespace Cytebex.DriverHound.Configuration
{
    public class AppSettings
	{
        public const bool UseDevcon = true;
        public const string RegistrationUrl = "http://www.product-vendor.example/products/driverhound/plans.php";
        public const string SerialValidationUrl = @"http://licensing.example:7000/application/serial";
        public const string ContactUrl = "http://www.product-vendor.example/products/driverhound/about.php";
        public const string UploadFormFileName = "logfile";
        public const string DirectXServiceUrl = "http://dh.product-vendor.example/directx.xml";
        public const string ProductsServiceUrl = "http://dh.product-vendor.example/products.xml";
        public const string AdvertisementsServiceUrl = "http://dh.product-vendor.example/advertisements.xml";
        public const string HelpUrl = "http://www.product-vendor.example/products/driverhound/support.php";
        public const string DeviceIconsExtension = ".gif";
        /// <summary>
        /// Equals 1024 × 1024 × 1024, which is 2^30.
        /// </summary>
        public const int NeededDiskSpaceLimit = 1073741824;

        /// <summary>
        /// Each read builds a new CultureInfo, so callers never share or change one instance.
        /// </summary>
        public static CultureInfo DefaultLocale { get { return new CultureInfo("en-US"); } }

        public static string ProductVersion
        {
            get
            {
                // A missing key, a missing value or empty text all fall back to "2.01".
                // LoggerSettings passes the result to new Version, so a stored value must parse as
                // a version.
                string pVersion = Convert.ToString(AppPathes.ReadAppRegistryValue("ProductVersion"));
                if (!String.IsNullOrEmpty(pVersion)) return pVersion;
                else return "2.01";
            }
        }
		
	}
}
