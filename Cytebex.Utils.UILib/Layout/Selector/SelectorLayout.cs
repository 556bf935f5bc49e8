/*
 * XML description of one selector control: the type to create, its name used as its code, an
 * optional child selector name, its size, its position and its menu.
 */
namespace Cytebex.Utils.UILib.Layout.Selector
{
    using System.Drawing;
    using System.Xml.Serialization;

    [XmlType("SelectorControl")]
    public class SelectorLayout
    {
        [XmlAttribute]
        public string AssemblyName { get; set; }

        [XmlAttribute]
        public string ClassName { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// When set, UIComposer links this selector's Child to the selector of that name once all
        /// selectors are registered.
        /// </summary>
        [XmlAttribute]
        public string ChildSelectorName { get; set; }

        [XmlAttribute]
        public string DefaultContentControl { get; set; }

        public Size Size { get; set; }

        public Point Location { get; set; }

        public Menu Menu { get; set; }
    }
}
