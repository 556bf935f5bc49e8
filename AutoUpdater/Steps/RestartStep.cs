/*
 * Once files were updated, starts the executable of every product among the update items again,
 * from the program folder. Only items that are Product instances carry an executable, so other
 * item kinds are skipped. Each start gets its own log entry.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using AutoUpdater.Protocol.Update;

namespace AutoUpdater.Steps
{
    /// <summary>
    /// Starts the updated program again.
    /// </summary>
    public class RestartStep : BaseStep
    {
        public RestartStep(frmUpdater updater) : base(updater)
        {
        }

        public override int RunIndex
        {
            get { return 5; }
        }

        public override bool Condition()
        {
            // With an empty UpdateDef nothing was replaced, so nothing is restarted.
            return Updater.UpdateDef.Files.Count > 0;
        }

        public override StepExecuteResult Execute()
        {
            foreach (UpdateItem item in Updater.UpdateInformation.Items)
            {
                Product product = item as Product;
                if (product == null)
                {
                    continue;
                }

                int index = Updater.AddToLog("Starting " + product.Executable);
                try
                {
                    // A failed start ends the step, so later products are not started.
                    Process.Start(Path.Combine(Application.StartupPath, product.Executable));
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
