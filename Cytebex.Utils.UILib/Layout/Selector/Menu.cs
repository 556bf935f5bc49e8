/*
 * Holds a selector's menu items and the assignments of content controls to those items, as read
 * from XML.
 */
namespace Cytebex.Utils.UILib.Layout.Selector
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    public class Menu
        {
            [XmlArray("MenuItems")]
            public List<MenuItem> MenuItems { get; set; }

            public List<ContentAssignement> ContentAssignements { get; set; }
        }
}
