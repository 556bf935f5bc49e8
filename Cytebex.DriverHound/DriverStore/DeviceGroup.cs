namespace Cytebex.DriverHound.DriverStore
{
    /// <summary>
    /// A group of device categories as the categories file lists them (a DeviceGroup element
    /// with DeviceCategories/DeviceCategory elements, in no XML namespace); each category's
    /// ParentGroup is set after loading.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.431")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DeviceGroup
    {

        private DeviceCategory[] deviceCategoriesField;
        private string descriptionField;
        private string displayNameField;
        private string iconField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable = true)]
        public DeviceCategory[] DeviceCategories
        {
            get
            {
                return this.deviceCategoriesField;
            }
            set
            {
                this.deviceCategoriesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string DisplayName
        {
            get
            {
                return this.displayNameField;
            }
            set
            {
                this.displayNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string Icon
        {
            get
            {
                return this.iconField;
            }
            set
            {
                this.iconField = value;
            }
        }
    }
}
