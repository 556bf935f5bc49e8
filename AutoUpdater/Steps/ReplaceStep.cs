/*
 * Copies each downloaded file of UpdateDef from the updates folder over its namesake in the
 * program folder, overwriting it, with a log entry per file. Source paths are built the same way
 * DownloadStep builds its targets, so the two must agree. The first failed copy ends the step, and
 * files copied before it stay replaced.
 */
using System;
using System.IO;
using System.Windows.Forms;
using AutoUpdater.Protocol.Definition;

namespace AutoUpdater.Steps
{
    /// <summary>
    /// Puts the downloaded files in the program folder in place of the old ones.
    /// </summary>
    public class ReplaceStep : BaseStep
    {
        public ReplaceStep(frmUpdater updater) : base(updater)
        {
        }

        public override int RunIndex
        {
            get { return 3; }
        }

        /// <summary>
        /// There is nothing to replace when ReadDefinitionStep found no changed files.
        /// </summary>
        public override bool Condition()
        {
            return Updater.UpdateDef.Files.Count > 0;
        }

        public override StepExecuteResult Execute()
        {
            foreach (UpdateFile file in Updater.UpdateDef.Files)
            {
                int index = Updater.AddToLog("Updating " + file.Name);
                try
                {
                    File.Copy(Updater.UpdatesDirectory + file.Name, Path.Combine(Application.StartupPath, file.Name), true);
                }
                catch (Exception ex)
                {
                    Updater.UpdateLog(index, "Error", true, ex.ToString());
                    return StepExecuteResult.StepExecuteFailure;
                }
                Updater.UpdateLog(index, "Ok", false);
            }
            return StepExecuteResult.StepExecuteSuccess;
        }
    }
}
