namespace Cytebex.DriverHound.DriverStore
{
    /// <summary>
    /// Request of FindUpdates: the scanned devices, the ignored drivers and hardware, and the
    /// system they run on. Index files keep the same XML.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.431")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/Cytebex.DriverHound.DriverService")]
    public class DriverRequest
    {

        private Device[] devicesField;
        private string idField;
        private Ignore ignoresField;
        private RequestType operationField;
        private bool operationSpecifiedField;
        private SystemInfo systemField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable = true)]
        public Device[] Devices
        {
            get
            {
                return this.devicesField;
            }
            set
            {
                this.devicesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Ignore Ignores
        {
            get
            {
                return this.ignoresField;
            }
            set
            {
                this.ignoresField = value;
            }
        }

        /// <remarks/>
        public RequestType Operation
        {
            get
            {
                return this.operationField;
            }
            set
            {
                this.operationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OperationSpecified
        {
            get
            {
                return this.operationSpecifiedField;
            }
            set
            {
                this.operationSpecifiedField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public SystemInfo System
        {
            get
            {
                return this.systemField;
            }
            set
            {
                this.systemField = value;
            }
        }
    }
}
