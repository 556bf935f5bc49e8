namespace Cytebex.DriverHound.DriverStore
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.431")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/Cytebex.DriverHound.DriverService")]
    public class Device
    {

        private DeviceCategory categoryField;
        private CompatibleId[] compatibleIDsField;
        private Driver currentDriverField;
        private HardwareId[] hardwareIDsField;
        private bool hasProblemField;
        private string idField;
        private string nameField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public DeviceCategory Category
        {
            get
            {
                return this.categoryField;
            }
            set
            {
                this.categoryField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable = true)]
        public CompatibleId[] CompatibleIDs
        {
            get
            {
                return this.compatibleIDsField;
            }
            set
            {
                this.compatibleIDsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Driver CurrentDriver
        {
            get
            {
                return this.currentDriverField;
            }
            set
            {
                this.currentDriverField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable = true)]
        public HardwareId[] HardwareIDs
        {
            get
            {
                return this.hardwareIDsField;
            }
            set
            {
                this.hardwareIDsField = value;
            }
        }

        /// <remarks/>
        public bool HasProblem
        {
            get
            {
                return this.hasProblemField;
            }
            set
            {
                this.hasProblemField = value;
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

        /// <summary>
        /// The device name followed by its id in brackets.
        /// </summary>
        public string GetFullName()
        {
            return string.Format("{0} ({1})", this.Name, this.Id);
        }
    }
}
