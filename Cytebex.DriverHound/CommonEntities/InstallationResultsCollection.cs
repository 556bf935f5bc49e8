/*
 * List of InstallationResult that XmlSerializer writes under an installations root element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Cytebex.DriverHound.CommonEntities
{
  [XmlRoot("installations")]
  public class InstallationResultsCollection : List<InstallationResult>
  {
  }
}
