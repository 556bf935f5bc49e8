/*
 * Describes one child menu entry through XML attributes. The two static helpers project a list of
 * entries to their names or their titles through List.ConvertAll.
 */
namespace Cytebex.Utils.UILib.Layout.Selector
{
    using System.Xml.Serialization;

public class ChildMenuItem
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string AssignedContentControl { get; set; }

        [XmlAttribute]
        public string Title { get; set; }

        internal static string GetNames(ChildMenuItem input)
        {
            return input.Name;
        }

        internal static string GetTitles(ChildMenuItem input)
        {
            return input.Title;
        }
    }
}
