/*
 * XML description of one content control: the class and assembly used to create it, its name used
 * as its code, its size and position, its selector selections and the string properties to set on
 * it.
 */
namespace Cytebex.Utils.UILib.Layout.Content
{
    using System.Drawing;
    using System.Xml.Serialization;
    using System.Collections.Generic;

    [XmlType("ContentControl")]
    public class ContentControlLayout
    {
        [XmlAttribute]
        public string AssemblyName { get; set; }

        [XmlAttribute]
        public string ClassName { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        public Size Size { get; set; }

        public Point Location { get; set; }

        public List<Selection> Selections { get; set; }

        public List<Property> StringProperties { get; set; }
    }
}
