/*
 * Pairs a selector name with a selector item name, both XML attributes, to fill a content
 * control's Selections.
 */
namespace Cytebex.Utils.UILib.Layout.Content
{
    using System.Xml.Serialization;
    using Selector;

    public class Selection
    {
        [XmlAttribute]
        public string SelectorName { get; set; }
        [XmlAttribute]
        public string SelectorItemName { get; set; }
    }
}
