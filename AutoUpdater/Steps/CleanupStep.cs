using System.IO;
using AutoUpdater.Protocol.Definition;

namespace AutoUpdater.Steps
{
    /// <summary>
    /// Removes update.info and the downloaded files, so that the next run reads the update source
    /// again.
    /// </summary>
    public class CleanupStep : BaseStep
    {
        public CleanupStep(frmUpdater updater) : base(updater)
        {
        }

        public override int RunIndex
        {
            get { return 4; }
        }

        public override StepExecuteResult Execute()
        {
            File.Delete(Updater.UpdatesDirectory + "update.info");
            foreach (UpdateFile file in Updater.UpdateDef.Files)
            {
                File.Delete(Updater.UpdatesDirectory + file.Name);
            }
            return StepExecuteResult.StepExecuteSuccess;
        }
    }
}
