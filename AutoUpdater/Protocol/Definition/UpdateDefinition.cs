using System.Collections.Generic;
using System.Xml.Serialization;

namespace AutoUpdater.Protocol.Definition
{
    /// <summary>
    /// The files of an update item as the update source serves them: each one lies next to
    /// update.info under its name.
    /// </summary>
    public class UpdateDefinition
    {
        public List<UpdateFile> Files { get; set; }
    }

    public class UpdateFile
    {
        /// <summary>
        /// Path relative to the program folder.
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// MD5 of the served file, as hex; a local file with another one is replaced.
        /// </summary>
        [XmlAttribute]
        public string Hash { get; set; }
    }
}
