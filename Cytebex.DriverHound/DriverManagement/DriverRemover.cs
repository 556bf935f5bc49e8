/*
 * Removes a driver by running the tool at ToolPath three times in a fixed order: remove the device
 * by hardware ID, force-delete the INF package from the system inf folder, then rescan. Each run
 * gathers standard output and error into one logged string. ToolPath is static and shared, so it
 * must be set before any removal.
 */
using CommonUtils;
using System;
using System.Diagnostics;
using System.IO;
using Cytebex.DriverHound.DriverStore;
using Cytebex.Utils.Log;

namespace Cytebex.DriverHound.DriverManagement
{
  public class DriverRemover
  {
    public static string ToolPath { get; set; }
    public readonly string InfFolderPath = Path.Combine(SystemFolders.GetSpecialFolder(Environment.SpecialFolder.Windows), "inf");

    private enum DevconRemoveSequence
    {
      RemoveDevice,
      DpDelete,
      Rescan
    }

    public string Remove(Driver driver)
    {
      // Only the first hardware ID is used; with no IDs nothing runs and the result is an empty
      // string.
      if(driver.HardwareIds != null && driver.HardwareIds.Length > 0)
      {
        return Remove(driver.InfFilePath, driver.HardwareIds[0].Value);
      }
      return "";
    }

    public string Remove(string infFile, string hwid)
    {
      // Usuwanie pliku inf ze sterownikiem
      Logger.Info("drv remove, inf: " + infFile, true);
      string res = String.Empty;
      string output;

      // The device is removed before its package is deleted, and the rescan comes last. Only the
      // dp_delete output is returned, and the bool results are dropped.
      RunDevcon(DevconRemoveSequence.RemoveDevice, infFile, hwid, out output);
      RunDevcon(DevconRemoveSequence.DpDelete, infFile, hwid, out output);
      res = output;
      RunDevcon(DevconRemoveSequence.Rescan, infFile, hwid, out output);
      return res;
    }

    private bool RunDevcon(DevconRemoveSequence sequence, string infFile, string hwid, out string devconOutput)
    {
      string args = null;
      switch (sequence)
      {
        case DevconRemoveSequence.RemoveDevice:
          // Embedded quotes are stripped so the value stays one quoted argument; a null ID gives
          // remove "".
          args = string.Format("remove \"{0}\"", (hwid ?? string.Empty).Replace("\"", string.Empty));
          break;
        case DevconRemoveSequence.DpDelete:
          // For oem12.inf this gives -f dp_delete "<Windows>\inf\oem12.inf"; a rooted infFile
          // replaces the folder, as Path.Combine does.
          args = string.Format("-f dp_delete \"{0}\"", Path.Combine(InfFolderPath, infFile).Replace("\"", string.Empty));
          break;
        case DevconRemoveSequence.Rescan:
          args = string.Format("rescan");
          break;
      }
      ProcessStartInfo startInfo = new ProcessStartInfo(ToolPath, args)
                                   {
                                     RedirectStandardOutput = true,
                                     RedirectStandardError = true,
                                     CreateNoWindow = true,
                                     UseShellExecute = false
                                   };

      using (Process p = Process.Start(startInfo))
      {
        using (var output = p.StandardOutput)
        {
          devconOutput = output.ReadToEnd();
        }
        // The result reads: standard output, then this separator, then the error text.
        devconOutput = devconOutput + "\r\n Error stream: ";
        using (var error = p.StandardError)
        {
          devconOutput = devconOutput + error.ReadToEnd();
        }
        p.WaitForExit();

        int exitCode = p.ExitCode;
        Logger.Debug(String.Format("drvinst output: {0}, exit[{1}]", devconOutput, exitCode));
        if (exitCode != 0)
        {
          return false;
        }
        return true;
      }
    }
  }
}
