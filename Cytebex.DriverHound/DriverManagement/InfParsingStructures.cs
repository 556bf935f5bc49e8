using System.Collections.Generic;

namespace Cytebex.DriverHound.DriverManagement
{
  /// <summary>
  /// Represents one line from inf file, parsed to array, where each element is parsed strings
  /// </summary>
  public class DriverInfString
  {
    /// <summary>
    /// The constructor replaces this empty array with one of the requested length, with every
    /// element null.
    /// </summary>
    public string[] Fields = new string[] { };

    public DriverInfString(int fieldsNum)
    {
      Fields = new string[fieldsNum];
    }
  }

  /// <summary>
  /// Inf directive CopyFiles
  /// </summary>
  public class CopyFileDriverInfDirective : DriverInfDirective
  {
    public CopyFileDriverInfDirective(DriverInf parent)
      : base(parent)
    {
    }
    /// <summary>
    /// Returns sections, referenced by CopyFiles directive
    /// </summary>
    /// <returns></returns>
    public List<DriverInfSection> GetReferencedSectionsNames()
    {
      var res = new List<DriverInfSection>();
      foreach (var val in DirectiveValues)
      {
        // Values starting with @ name single files and are handled by GetReferencedFiles.
        if(!val.StartsWith("@"))
        {
          foreach (var sec in _parent.Sections)
          {
            // The value is lowercased before comparing, so a match assumes section names are
            // already stored in lower case.
            if (sec.Name.Equals(val.ToLower()))
            {
              res.Add(sec);
              break;
            }
          }
        }
      }
      return res;
    }

    /// <summary>
    /// Returns files, referenced by CopyFiles directive
    /// </summary>
    /// <returns></returns>
    public List<string> GetReferencedFiles()
    {
      var res = new List<string>();
      foreach (string fileName in DirectiveValues)
      {
        if (fileName.StartsWith("@"))
        {
          // The leading @ is cut off, so "@a.sys" gives "a.sys".
          res.Add(fileName.Substring(1)); // cut '@' symbol
        }
      }
      return res;
    }
  }
}
