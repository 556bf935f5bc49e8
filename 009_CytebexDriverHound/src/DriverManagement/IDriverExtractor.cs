namespace Cytebex.DriverHound.DriverManagement
{
    using System.Collections.Generic;

    /// <summary>
    /// Extracts driver files; each INF path is paired with a target folder.
    /// </summary>
    public interface IDriverExtractor
    {
        void ExtractDriversFiles(List<string> pathToInfFile, List<string> folderToExtract);
    }
}
