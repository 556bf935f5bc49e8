/*
 * Builds the list of files to update. For every item in the updater's UpdateInformation, it
 * downloads and deserializes that item's definition XML, then keeps the files whose local MD5
 * differs from the listed hash. The list is stored as Updater.UpdateDef. The download, replace and
 * restart steps read it in both Condition and Execute, so an empty list makes all three skip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml.Serialization;
using AutoUpdater.Properties;
using AutoUpdater.Protocol.Definition;
using AutoUpdater.Protocol.Update;

namespace AutoUpdater.Steps
{
    /// <summary>
    /// Reads the update definition of every item of update.info and keeps, as the updater's
    /// UpdateDef, the files that are missing from the program folder or differ from the served ones.
    /// </summary>
    public class ReadDefinitionStep : BaseStep
    {
        public ReadDefinitionStep(frmUpdater updater) : base(updater)
        {
        }

        public override int RunIndex
        {
            get { return 1; }
        }

        public override StepExecuteResult Execute()
        {
            int index = Updater.AddToLog("Reading the update definition");
            UpdateDefinition newer = new UpdateDefinition { Files = new List<UpdateFile>() };
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(UpdateDefinition));
                using (WebClient client = new WebClient())
                {
                    foreach (UpdateItem item in Updater.UpdateInformation.Items)
                    {
                        Uri url = new Uri(new Uri(Settings.Default.UpdateSourceUrl), item.Definition);
                        UpdateDefinition definition = (UpdateDefinition)serializer.Deserialize(new StringReader(client.DownloadString(url)));
                        // A file absent from the program folder hashes to null and so never
                        // matches, which queues it. The comparison ignores case, so lowercase
                        // served hashes match the uppercase ones GetHash makes.
                        newer.Files.AddRange(definition.Files.FindAll(file => !String.Equals(GetHash(Path.Combine(Application.StartupPath, file.Name)), file.Hash, StringComparison.OrdinalIgnoreCase)));
                    }
                }
            }
            catch (Exception ex)
            {
                // A download or parse failure in any item aborts the whole step. UpdateDef then
                // keeps its previous value, because it is only assigned after the loop succeeds.
                Updater.UpdateLog(index, "Error", true, ex.ToString());
                return StepExecuteResult.StepExecuteFailure;
            }

            Updater.UpdateDef = newer;
            Updater.UpdateLog(index, "Ok", false);
            if (newer.Files.Count == 0)
            {
                Updater.UpdateLog(Updater.AddToLog("No newer version is available"), "Ok", false);
            }
            return StepExecuteResult.StepExecuteSuccess;
        }

        /// <summary>
        /// MD5 of a file as hex, or null when there is no such file.
        /// </summary>
        private static string GetHash(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            using (MD5 md5 = MD5.Create())
            using (FileStream file = File.OpenRead(path))
            {
                // ComputeHash gives 16 bytes, which BitConverter writes as dash-separated
                // uppercase pairs. Bytes 0x0A, 0xFF become "0A-FF" and then "0AFF", giving 32
                // characters in all.
                return BitConverter.ToString(md5.ComputeHash(file)).Replace("-", "");
            }
        }
    }
}
