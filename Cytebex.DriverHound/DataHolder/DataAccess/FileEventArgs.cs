/*
 * Event data that hands a driver FileInfo to handlers through DriverFile.
 */
using System;
using System.IO;

namespace Cytebex.DriverHound.DataHolder.DataAccess
{
  public class FileEventArgs : EventArgs
  {
    public FileInfo DriverFile { get; set; }
    public FileEventArgs(FileInfo driverFile)
    {
      DriverFile = driverFile;
    }
  }
}
