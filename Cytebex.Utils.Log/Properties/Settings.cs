/*
 * Holds this library's application-scoped settings, each falling back to its DefaultSettingValue
 * when the program's config file does not set it.
 */
namespace Cytebex.Utils.Log.Properties {
    
    
    /// <summary>
    /// Application settings of the library; a program's .config file may override them in its
    /// applicationSettings section "Cytebex.Utils.Log.Properties.Settings".
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the single shared instance so that reads from several threads are
        /// serialized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Application scope makes the setting read-only at run time, which is why there is no
        /// setter.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://dh.product-vendor.example/Reporting/ReportingService.svc")]
        public string ReportingServiceUrl {
            get {
                // The indexer returns the configured value, or the attribute's default when the
                // config file has none.
                return ((string)(this["ReportingServiceUrl"]));
            }
        }
    }
}
