using System;
using System.Xml;
using CommonUtils;
using Microsoft.Win32;

namespace Cytebex.Common.DirectX
{
    /// <summary>
    /// The installed DirectX version, as Windows records it in the registry, and the latest one,
    /// read from the feed at the given URL on first use of a Latest* member. The feed is
    /// &lt;directx&gt;&lt;version/&gt;&lt;title/&gt;&lt;url/&gt;&lt;/directx&gt;.
    /// </summary>
    public class DirectXInfo
    {
        private const string DirectXKey = @"SOFTWARE\Microsoft\DirectX";
        private const int FeedTimeout = 10000;

        private readonly string xmlUrl;
        private XmlDocument feed;

        public DirectXInfo(string xmlUrl)
        {
            this.xmlUrl = xmlUrl;
        }

        /// <summary>
        /// The "Version" value, e.g. 4.09.00.0904 for DirectX 9.0c; 0.0 when there is none.
        /// </summary>
        public Version LibrariesVersion
        {
            get
            {
                Version version;
                return Version.TryParse(ReadInstalledVersion() ?? string.Empty, out version) ? version : new Version(0, 0);
            }
        }

        /// <summary>
        /// "DirectX 9.0" for 4.09.00.0904: the second and third fields of the version. Null when no
        /// version is recorded.
        /// </summary>
        public string VersionTitle
        {
            get
            {
                string value = ReadInstalledVersion();
                if (value == null)
                {
                    return null;
                }
                string[] fields = value.Split('.');
                int major, minor;
                if (fields.Length < 3 || !int.TryParse(fields[1], out major) || !int.TryParse(fields[2], out minor))
                {
                    return null;
                }
                return string.Format("DirectX {0}.{1}", major, minor);
            }
        }

        public Version LatestVersion
        {
            get { return new Version(ReadFeed("version")); }
        }

        public string LatestVersionTitle
        {
            get { return ReadFeed("title"); }
        }

        public string LatestDownloadUrl
        {
            get { return ReadFeed("url"); }
        }

        private static string ReadInstalledVersion()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(DirectXKey))
            {
                return key == null ? null : key.GetValue("Version") as string;
            }
        }

        private string ReadFeed(string name)
        {
            if (feed == null)
            {
                var document = new XmlDocument();
                document.LoadXml(WebUtil.GetPageSource(xmlUrl, FeedTimeout));
                feed = document;
            }
            XmlNode node = feed.SelectSingleNode("/directx/" + name);
            return node == null ? null : node.InnerText.Trim();
        }
    }
}
