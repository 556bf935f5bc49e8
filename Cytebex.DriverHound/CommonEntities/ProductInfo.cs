/*
 * Plain data for a product entry: its id, name, text, upgrade flag, download and registry details,
 * and installed state.
 */
namespace Cytebex.DriverHound.CommonEntities
{
    public class ProductInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public bool Upgradeable { get; set; }
        public string DownloadUrl { get; set; }
        public string RegistryKey { get; set; }
        public InstalledProductInfo InstallationInfo { get; set; }

        /// <summary>
        /// InstalledProductInfo is a struct, so InstallationInfo returns a copy. To change a flag,
        /// copy the value, set the flag and assign it back.
        /// </summary>
        public struct InstalledProductInfo
        {
            public bool Installed { get; set; }
            public bool Upgraded { get; set; }
            public string UpgradeLink { get; set; }
        }
    }
}
