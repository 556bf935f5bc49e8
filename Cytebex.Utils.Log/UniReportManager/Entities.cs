using System.Xml.Serialization;

namespace UniReportManager.Entities
{
    /// <summary>
    /// One logged event of a report: an exception (type 1 with its source position and trace)
    /// or a titled message (code and text).
    /// </summary>
    [XmlRoot("event")]
    public class eventType
    {
        [XmlAttribute]
        public int type;
        [XmlAttribute]
        public string code;
        [XmlAttribute]
        public string instanceID;
        public string text;
        public string method;
        public string sourceFileName;
        public int lineNumber;
        public int columnNumber;
        public string trace;
    }

    /// <summary>
    /// The machine a report comes from; installedSoft and processes are ';'-separated lists.
    /// </summary>
    [XmlRoot("sysinfo")]
    public class sysinfoType
    {
        public string applicationVersion;
        public string loggedUser;
        public string osVersion;
        public bool isX64;
        public string installedSoft;
        public string processes;
    }
}
