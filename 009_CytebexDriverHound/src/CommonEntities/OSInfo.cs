using System.Xml.Serialization;

namespace Cytebex.DriverHound.CommonEntities
{
  /// <summary>
  /// Operating-system details written as XML attributes; the parameterless constructor is required
  /// by XmlSerializer.
  /// </summary>
  public class OSInfo
  {
    public OSInfo()
    { 
    }

    [XmlAttribute]
    public string Name { get; set; }
    [XmlAttribute]
    public string Version { get; set; }
    [XmlAttribute]
    public int Major { get; set; }
    [XmlAttribute]
    public int Minor { get; set; }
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
