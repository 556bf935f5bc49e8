/*
 * Root of the layout XML. It holds a ContentControls list and a SelectorControls list, which
 * UIComposer turns into live controls.
 */
namespace Cytebex.Utils.UILib.Layout
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    using Content;
    using Selector;

    [XmlRoot("Layout")]
    public class Layout
    {
        [XmlArray("ContentControls")]
        public List<ContentControlLayout> ContentControlLayouts { get; set; }
        [XmlArray("SelectorControls")]
        public List<SelectorLayout> SelectorLayouts { get; set; }
    }
}
