/*
 * Downloads each file listed in the updater's UpdateDef, which ReadDefinitionStep fills, from the
 * update source into the updates folder through one WebClient. Each file gets a log entry that is
 * closed as Ok or Error. The first failure ends the step, and files already fetched stay where
 * they are.
 */
using System;
using System.Net;
using AutoUpdater.Properties;
using AutoUpdater.Protocol.Definition;

namespace AutoUpdater.Steps
{
    /// <summary>
    /// Downloads the newer files from the update source into the Updates folder.
    /// </summary>
    public class DownloadStep : BaseStep
    {
        public DownloadStep(frmUpdater updater) : base(updater)
        {
        }

        public override int RunIndex
        {
            get { return 2; }
        }

        public override bool Condition()
        {
            return Updater.UpdateDef.Files.Count > 0;
        }

        public override StepExecuteResult Execute()
        {
            using (WebClient client = new WebClient())
            {
                foreach (UpdateFile file in Updater.UpdateDef.Files)
                {
                    int index = Updater.AddToLog("Downloading " + file.Name);
                    try
                    {
                        // Names resolve against the source URL, which needs a trailing slash to
                        // keep its last segment. The target path is built by concatenation, so
                        // UpdatesDirectory must end with a separator.
                        client.DownloadFile(new Uri(new Uri(Settings.Default.UpdateSourceUrl), file.Name), Updater.UpdatesDirectory + file.Name);
                    }
                    catch (Exception ex)
                    {
                        Updater.UpdateLog(index, "Error", true, ex.ToString());
                        return StepExecuteResult.StepExecuteFailure;
                    }
                    Updater.UpdateLog(index, "Ok", false);
                }
            }
            return StepExecuteResult.StepExecuteSuccess;
        }
    }
}
