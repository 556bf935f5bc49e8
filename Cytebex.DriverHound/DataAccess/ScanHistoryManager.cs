namespace Cytebex.DriverHound.DataAccess
{
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    using CommonEntities;

    /// <summary>
    /// Keeps installation results as an XML list of installations in one file.
    /// </summary>
    public class ScanHistoryManager : IScanHistoryManager
    {
        /// <summary>
        /// Returns an empty list when the file does not exist yet.
        /// </summary>
        public IList<InstallationResult> GetResults(string path)
        {
            if (!File.Exists(path))
            {
                return new InstallationResultsCollection();
            }
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            using (XmlReader reader = XmlReader.Create(fs, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                XmlSerializer xs = new XmlSerializer(typeof(InstallationResultsCollection));
                return (InstallationResultsCollection)xs.Deserialize(reader);
            }
        }

        /// <summary>
        /// Overwrites the file with exactly the given results.
        /// </summary>
        public void SaveResults(string path, IList<InstallationResult> results)
        {
            InstallationResultsCollection collection = new InstallationResultsCollection();
            collection.AddRange(results);

            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                XmlSerializer xs = new XmlSerializer(typeof(InstallationResultsCollection));
                xs.Serialize(fs, collection);
            }
        }

        /// <summary>
        /// Adds the results after those already in the file.
        /// </summary>
        public void AppendResults(string path, IList<InstallationResult> results)
        {
            List<InstallationResult> all = new List<InstallationResult>(GetResults(path));
            all.AddRange(results);
            SaveResults(path, all);
        }
    }

    /// <summary>
    /// Replaces the history file's content with one installation result.
    /// </summary>
    public static class DriversInstalationHistoryManager
    {
        public static void SaveResults(InstallationResult result, string path)
        {
            new ScanHistoryManager().SaveResults(path, new List<InstallationResult> { result });
        }
    }
}
