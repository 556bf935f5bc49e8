using System.Xml.Serialization;

namespace Cytebex.DriverHound.DriverStore
{
  /// <summary>
  /// Operating-system details written as XML attributes; the parameterless constructor is required
  /// by XmlSerializer. Major and Minor are written only when their Specified flag is set.
  /// </summary>
  [System.SerializableAttribute()]
  [XmlType(Namespace = "http://schemas.datacontract.org/2004/07/Cytebex.DriverHound.DriverService")]
  public class OsInfo
  {
    public OsInfo()
    { 
    }

    [XmlAttribute]
    public string Name { get; set; }
    [XmlAttribute]
    public string Version { get; set; }
    [XmlAttribute]
    public int Major { get; set; }
    [XmlIgnore]
    public bool MajorSpecified { get; set; }
    [XmlAttribute]
    public int Minor { get; set; }
    [XmlIgnore]
    public bool MinorSpecified { get; set; }
    [XmlAttribute]
    public string Arch { get; set; }
    [XmlAttribute]
    public string SuiteMask { get; set; }
    [XmlAttribute]
    public string ProductType { get; set; }
    [XmlAttribute]
    public string Model { get; set; }
    [XmlAttribute]
    public string Manufacturer { get; set; }
  }
}
