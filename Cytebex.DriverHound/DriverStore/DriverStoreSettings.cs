namespace Cytebex.DriverHound.DriverStore
{
    /// <summary>
    /// Settings of the driver store proxy, read from the applicationSettings section
    /// "Cytebex.DriverHound.DriverStore.DriverStoreSettings" of the program's config file.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class DriverStoreSettings : System.Configuration.ApplicationSettingsBase
    {

        private static DriverStoreSettings defaultInstance = ((DriverStoreSettings)(System.Configuration.ApplicationSettingsBase.Synchronized(new DriverStoreSettings())));

        public static DriverStoreSettings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [System.Configuration.ApplicationScopedSettingAttribute()]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Configuration.SpecialSettingAttribute(System.Configuration.SpecialSetting.WebServiceUrl)]
        [System.Configuration.DefaultSettingValueAttribute("http://driverstore.product-vendor.example/DriverStore.asmx")]
        public string DriverStoreServiceUrl
        {
            get
            {
                return ((string)(this["DriverStoreServiceUrl"]));
            }
        }
    }
}
