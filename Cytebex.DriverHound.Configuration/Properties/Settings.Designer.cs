namespace Cytebex.DriverHound.Configuration.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0" +
        ".0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("%approot%\\drvinstaller.exe")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string InstallerAppPath {
            get {
                return ((string)(this["InstallerAppPath"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("%approot%\\Downloads\\")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string DownloadsDirectoryPath {
            get {
                return ((string)(this["DownloadsDirectoryPath"]));
            }
            set {
                this["DownloadsDirectoryPath"] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("%userdata%\\Data\\History.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string ScanHistoryFilePath {
            get {
                return ((string)(this["ScanHistoryFilePath"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("%userdata%\\Data\\Index.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string IndexFilePath {
            get {
                return ((string)(this["IndexFilePath"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("%approot%\\Data\\Categories.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string CategoriesFilePath {
            get {
                return ((string)(this["CategoriesFilePath"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("%userdata%\\Data\\Ignores.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string IgnoresFilePath {
            get {
                return ((string)(this["IgnoresFilePath"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("%approot%\\Resources\\DeviceIcons\\")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string DeviceIconsPath {
            get {
                return ((string)(this["DeviceIconsPath"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("%userdata%\\Data\\OpenIndexHistory.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string OpenIndexHistoryPath {
            get {
                return ((string)(this["OpenIndexHistoryPath"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%userdata%\\Data\\InstallHistory.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string InstallHistoryPath {
            get {
                return ((string)(this["InstallHistoryPath"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("%userdata%\\Data\\Backups.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string BackupsInfoPath {
            get {
                return ((string)(this["BackupsInfoPath"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("%userdata%\\Backups\\")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string BackupsFolderPath {
            get {
                return ((string)(this["BackupsFolderPath"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("%approot%\\Logs")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string LoggerFolderPath {
            get {
                return ((string)(this["LoggerFolderPath"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%userdata%\\Data\\PackageHistory.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string PackageHistoryPath {
            get {
                return ((string)(this["PackageHistoryPath"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%userdata%\\Data\\InstallDriversResult.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string InstallDriversResultPath {
            get {
                return ((string)(this["InstallDriversResultPath"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("%userdata%\\Data\\RestoreHistory.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string RestoreHistoryPath {
            get {
                return ((string)(this["RestoreHistoryPath"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("%userdata%\\Data\\AgentResponse.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string AgentResponseFilePath {
            get {
                return ((string)(this["AgentResponseFilePath"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%approot%\\DriverHoundApp.exe")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DriverHoundAppPath {
            get {
                return ((string)(this["DriverHoundAppPath"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("%approot%\\Resources\\DH.ico")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string AgentIconFilePath {
            get {
                return ((string)(this["AgentIconFilePath"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%approot%\\System\\devcon_i386.exe")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DriverRemoverPath {
            get {
                return ((string)(this["DriverRemoverPath"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("%approot%\\System\\dpinst\\")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string DriverInstallerPath {
            get {
                return ((string)(this["DriverInstallerPath"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("%userdata%\\Data\\AdvertisementsIgnores.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string AdvertisementsIgnoresFilePath {
            get {
                return ((string)(this["AdvertisementsIgnoresFilePath"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%userdata%\\Data\\LastResponse.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string LastResponsePath {
            get {
                return ((string)(this["LastResponsePath"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("%approot%\\Data\\ProductsOffline.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string ProductsOfflinePath {
            get {
                return ((string)(this["ProductsOfflinePath"]));
            }
            set {
                this["ProductsOfflinePath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%userdata%\\Settings.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string SettingsPath {
            get {
                return ((string)(this["SettingsPath"]));
            }
            set {
                this["SettingsPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%approot%\\Data\\DirectXOffline.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DirectXOfflinePath {
            get {
                return ((string)(this["DirectXOfflinePath"]));
            }
            set {
                this["DirectXOfflinePath"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%approot%\\System\\drvinst\\")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DevconPath {
            get {
                return ((string)(this["DevconPath"]));
            }
        }
    }
}
