namespace Cytebex.DriverHound.DriverStore
{
    /// <summary>
    /// A device category: Code is the WMI class its devices are read from. Two categories with
    /// the same Code are equal, so a class listed in several groups is scanned once.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.431")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DeviceCategory
    {

        private string codeField;
        private string idField;
        private string nameField;
        private DeviceGroup parentGroupField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string Code
        {
            get
            {
                return this.codeField;
            }
            set
            {
                this.codeField = value;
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

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public DeviceGroup ParentGroup
        {
            get
            {
                return this.parentGroupField;
            }
            set
            {
                this.parentGroupField = value;
            }
        }

        /// <remarks/>
        public override bool Equals(object obj)
        {
            DeviceCategory other = obj as DeviceCategory;
            return other != null && string.Equals(this.Code, other.Code);
        }

        /// <remarks/>
        public override int GetHashCode()
        {
            return this.Code == null ? 0 : this.Code.GetHashCode();
        }
    }
}
