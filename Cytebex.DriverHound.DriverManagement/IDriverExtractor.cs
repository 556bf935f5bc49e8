/*
 * Contract for copying the driver files that an INF names into folders and for listing one INF's
 * candidate file paths.
 */
using System.Collections.Generic;

namespace Cytebex.DriverHound.DriverManagement
{
    public interface IDriverExtractor
    {
        void ExtractDriversFiles(string pathToInfFile, string folderToExtract);
        void ExtractDriversFiles(List<string> pathToInfFile, List<string> folderToExtract);
        List<string> FindDriversFiles(string infFullName);
    }
}
