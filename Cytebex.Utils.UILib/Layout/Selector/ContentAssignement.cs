/*
 * Maps a menu item name to the name of the content control it opens, stored as attributes of an
 * Assignement element.
 */
namespace Cytebex.Utils.UILib.Layout.Selector
{
    using System.Xml.Serialization;

    [XmlType("Assignement")]
public class ContentAssignement
        {
            [XmlAttribute]
            public string MenuItemName { get; set; }
            [XmlAttribute]
            public string ControlName { get; set; }
        }
}
