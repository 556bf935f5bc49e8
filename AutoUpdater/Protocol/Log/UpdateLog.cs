using System.Collections.Generic;

namespace AutoUpdater.Protocol.Log
{
    /// <summary>
    /// Updates\Update.log: the actions of the update so far, saved after every step.
    /// </summary>
    public class UpdateLog
    {
        public List<UpdaterAction> UpdaterActions { get; set; }
    }

    public class UpdaterAction
    {
        public string ActionMessage { get; set; }

        public string ActionResult { get; set; }

        public string ActionLog { get; set; }
    }
}
