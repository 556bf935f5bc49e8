namespace Cytebex.DriverHound.DriverStore
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.431")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/Cytebex.DriverHound.DriverService")]
    public class Driver
    {

        private System.DateTime currentDriverDateField;
        private string currentDriverVersionField;
        private string deviceIdField;
        private string deviceNameField;
        private string driverStorePathField;
        private string[] filesField;
        private HardwareId[] hardwareIdsField;
        private string idField;
        private string infFilePathField;
        private string originalInfNameField;

        /// <remarks/>
        public System.DateTime CurrentDriverDate
        {
            get
            {
                return this.currentDriverDateField;
            }
            set
            {
                this.currentDriverDateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string CurrentDriverVersion
        {
            get
            {
                return this.currentDriverVersionField;
            }
            set
            {
                this.currentDriverVersionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string DeviceId
        {
            get
            {
                return this.deviceIdField;
            }
            set
            {
                this.deviceIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string DeviceName
        {
            get
            {
                return this.deviceNameField;
            }
            set
            {
                this.deviceNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string DriverStorePath
        {
            get
            {
                return this.driverStorePathField;
            }
            set
            {
                this.driverStorePathField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable = true)]
        public string[] Files
        {
            get
            {
                return this.filesField;
            }
            set
            {
                this.filesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable = true)]
        public HardwareId[] HardwareIds
        {
            get
            {
                return this.hardwareIdsField;
            }
            set
            {
                this.hardwareIdsField = value;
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
        public string InfFilePath
        {
            get
            {
                return this.infFilePathField;
            }
            set
            {
                this.infFilePathField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string OriginalInfName
        {
            get
            {
                return this.originalInfNameField;
            }
            set
            {
                this.originalInfNameField = value;
            }
        }
    }
}
