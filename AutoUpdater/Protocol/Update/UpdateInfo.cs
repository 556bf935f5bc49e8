using System.Collections.Generic;
using System.Xml.Serialization;

namespace AutoUpdater.Protocol.Update
{
    /// <summary>
    /// Updates\update.info: what the update source offers. Each item names the update definition
    /// that lists its files; Product and Self items are told apart by xsi:type.
    /// </summary>
    public class UpdateInfo
    {
        public List<UpdateItem> Items { get; set; }
    }

    public class UpdateItem
    {
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// URL of the item's update definition, relative to the update source.
        /// </summary>
        [XmlAttribute]
        public string Definition { get; set; }
    }

    /// <summary>
    /// The program; its executable is started again once its files are replaced.
    /// </summary>
    public class Product : UpdateItem
    {
        [XmlAttribute]
        public string Executable { get; set; }
    }

    /// <summary>
    /// The updater's own files.
    /// </summary>
    public class Self : UpdateItem
    {
    }
}
