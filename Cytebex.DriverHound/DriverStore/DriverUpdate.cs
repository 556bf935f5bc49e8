namespace Cytebex.DriverHound.DriverStore
{
    /// <summary>
    /// A newer driver the service found for a device: DeviceId is the device's id, DownloadUrl a
    /// zip of the package and RunFile the INF inside it.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.431")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/Cytebex.DriverHound.DriverService")]
    public class DriverUpdate
    {

        private string deviceIdField;
        private string downloadUrlField;
        private string driverIdField;
        private string installHwidField;
        private string nameField;
        private System.DateTime newDateField;
        private string newVersionField;
        private string propositionIdField;
        private string runFileField;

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
        public string DownloadUrl
        {
            get
            {
                return this.downloadUrlField;
            }
            set
            {
                this.downloadUrlField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string DriverId
        {
            get
            {
                return this.driverIdField;
            }
            set
            {
                this.driverIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string InstallHwid
        {
            get
            {
                return this.installHwidField;
            }
            set
            {
                this.installHwidField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        public System.DateTime NewDate
        {
            get
            {
                return this.newDateField;
            }
            set
            {
                this.newDateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string NewVersion
        {
            get
            {
                return this.newVersionField;
            }
            set
            {
                this.newVersionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string PropositionId
        {
            get
            {
                return this.propositionIdField;
            }
            set
            {
                this.propositionIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string RunFile
        {
            get
            {
                return this.runFileField;
            }
            set
            {
                this.runFileField = value;
            }
        }
    }
}
