/*
 * Contract for loading and saving a list of installation results at a file path.
 */
namespace Cytebex.DriverHound.DataAccess
{
    using System.Collections.Generic;
    using CommonEntities;

    internal interface IScanHistoryManager
    {
        IList<InstallationResult> GetResults(string path);
        void SaveResults(string path, IList<InstallationResult> results);
    }
}
