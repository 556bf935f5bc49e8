/*
 * One top-level menu entry with name and title attributes and a ChildMenu list; UIComposer adds
 * its name and its title to the selector at the same index.
 */
namespace Cytebex.Utils.UILib.Layout.Selector
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    public class MenuItem
        {
            [XmlArray("ChildMenu")]
            public List<ChildMenuItem> ChildItems { get; set; }
            [XmlAttribute]
            public string Name { get; set; }
            [XmlAttribute]
            public string Title { get; set; }
        }
}
