/*
 * Holds a driver file's source and destination names and paths, with value equality so copies
 * compare and hash alike; SourceDiskDir takes no part in equality or hashing.
 */
namespace Cytebex.DriverHound.DriverManagement
{
  public class DriverFile
  {
    public string DestinationFileName = string.Empty;
    public string SourceFileName = string.Empty;
    public string DestinationPath = string.Empty;
    public string SourcePath = string.Empty;
    public string SourceDiskDir = string.Empty;

    public bool Equals(DriverFile other)
    {
      if (object.ReferenceEquals(null, other))
        return false;
      if (object.ReferenceEquals(this, other))
        return true;
      // Equal only when destination file name, source file name, destination path and source path
      // all match by ordinal string comparison.
      if (object.Equals(other.DestinationFileName, this.DestinationFileName) && object.Equals(other.SourceFileName, this.SourceFileName) && object.Equals(other.DestinationPath, this.DestinationPath))
        return object.Equals(other.SourcePath, this.SourcePath);
      else
        return false;
    }

    public override bool Equals(object obj)
    {
      if (object.ReferenceEquals(null, obj))
        return false;
      if (object.ReferenceEquals(this, obj))
        return true;
      // Exact type check, so a derived-type instance never equals a plain DriverFile.
      if (obj.GetType() != typeof (DriverFile))
        return false;
      else
        return this.Equals((DriverFile) obj);
    }

    public override int GetHashCode()
    {
      // Folds the same four fields Equals compares, so equal objects share a hash; a null field
      // adds 0.
      int hashCode = this.DestinationFileName != null ? this.DestinationFileName.GetHashCode() : 0;
      hashCode = (hashCode * 397) ^ (this.SourceFileName != null ? this.SourceFileName.GetHashCode() : 0);
      hashCode = (hashCode * 397) ^ (this.DestinationPath != null ? this.DestinationPath.GetHashCode() : 0);
      return (hashCode * 397) ^ (this.SourcePath != null ? this.SourcePath.GetHashCode() : 0);
    }

    public static bool operator == (DriverFile left, DriverFile right)
    {
      // object.Equals treats two nulls as equal before reaching the Equals override.
      return object.Equals(left, right);
    }

    public static bool operator != (DriverFile left, DriverFile right)
    {
      return !object.Equals(left, right);
    }
  }
}
