/*
 * Name and value pair, both read from XML attributes, used to set one string property on a created
 * control.
 */
namespace Cytebex.Utils.UILib.Layout.Content
{
    using System.Xml.Serialization;

    public class Property
    {
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string Value { get; set; }
    }
}
