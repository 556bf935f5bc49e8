namespace Cytebex.DriverHound.DriverStore
{
    /// <summary>
    /// The outcome of one driver's installation or rollback, as ReportResults sends it and the
    /// installation history keeps it. The driver dates after install and rollback are file times.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.431")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/Cytebex.DriverHound.DriverService")]
    public class DriverInstallationInfo
    {

        private string dPInstLogField;
        private string dPInstStatusField;
        private string deviceIDField;
        private long dpInstRollbackDriverDateField;
        private bool dpInstRollbackDriverDateSpecifiedField;
        private string dpInstRollbackDriverStateField;
        private string dpInstRollbackDriverVersionField;
        private DriverInstallationResult dpInstRollbackResultField;
        private bool dpInstRollbackResultSpecifiedField;
        private string driverIDField;
        private bool needRestartField;
        private bool needRestartSpecifiedField;
        private System.DateTime newDateField;
        private bool newDateSpecifiedField;
        private string newVersionField;
        private System.DateTime oldDateField;
        private bool oldDateSpecifiedField;
        private string oldVersionField;
        private string pathField;
        private long postInstallDriverDateField;
        private bool postInstallDriverDateSpecifiedField;
        private string postInstallDriverStateField;
        private string postInstallDriverVersionField;
        private long postWindowsRollbackDriverDateField;
        private bool postWindowsRollbackDriverDateSpecifiedField;
        private string postWindowsRollbackDriverStateField;
        private string postWindowsRollbackDriverVersionField;
        private string proposionIDField;
        private DriverInstallationResult resultField;
        private bool resultSpecifiedField;
        private string runFileField;
        private DriverInstallationResult windowsRollbackResultField;
        private bool windowsRollbackResultSpecifiedField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string DPInstLog
        {
            get
            {
                return this.dPInstLogField;
            }
            set
            {
                this.dPInstLogField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string DPInstStatus
        {
            get
            {
                return this.dPInstStatusField;
            }
            set
            {
                this.dPInstStatusField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string DeviceID
        {
            get
            {
                return this.deviceIDField;
            }
            set
            {
                this.deviceIDField = value;
            }
        }

        /// <remarks/>
        public long DpInstRollbackDriverDate
        {
            get
            {
                return this.dpInstRollbackDriverDateField;
            }
            set
            {
                this.dpInstRollbackDriverDateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DpInstRollbackDriverDateSpecified
        {
            get
            {
                return this.dpInstRollbackDriverDateSpecifiedField;
            }
            set
            {
                this.dpInstRollbackDriverDateSpecifiedField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string DpInstRollbackDriverState
        {
            get
            {
                return this.dpInstRollbackDriverStateField;
            }
            set
            {
                this.dpInstRollbackDriverStateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string DpInstRollbackDriverVersion
        {
            get
            {
                return this.dpInstRollbackDriverVersionField;
            }
            set
            {
                this.dpInstRollbackDriverVersionField = value;
            }
        }

        /// <remarks/>
        public DriverInstallationResult DpInstRollbackResult
        {
            get
            {
                return this.dpInstRollbackResultField;
            }
            set
            {
                this.dpInstRollbackResultField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DpInstRollbackResultSpecified
        {
            get
            {
                return this.dpInstRollbackResultSpecifiedField;
            }
            set
            {
                this.dpInstRollbackResultSpecifiedField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string DriverID
        {
            get
            {
                return this.driverIDField;
            }
            set
            {
                this.driverIDField = value;
            }
        }

        /// <remarks/>
        public bool NeedRestart
        {
            get
            {
                return this.needRestartField;
            }
            set
            {
                this.needRestartField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NeedRestartSpecified
        {
            get
            {
                return this.needRestartSpecifiedField;
            }
            set
            {
                this.needRestartSpecifiedField = value;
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
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NewDateSpecified
        {
            get
            {
                return this.newDateSpecifiedField;
            }
            set
            {
                this.newDateSpecifiedField = value;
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
        public System.DateTime OldDate
        {
            get
            {
                return this.oldDateField;
            }
            set
            {
                this.oldDateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OldDateSpecified
        {
            get
            {
                return this.oldDateSpecifiedField;
            }
            set
            {
                this.oldDateSpecifiedField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string OldVersion
        {
            get
            {
                return this.oldVersionField;
            }
            set
            {
                this.oldVersionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string Path
        {
            get
            {
                return this.pathField;
            }
            set
            {
                this.pathField = value;
            }
        }

        /// <remarks/>
        public long PostInstallDriverDate
        {
            get
            {
                return this.postInstallDriverDateField;
            }
            set
            {
                this.postInstallDriverDateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PostInstallDriverDateSpecified
        {
            get
            {
                return this.postInstallDriverDateSpecifiedField;
            }
            set
            {
                this.postInstallDriverDateSpecifiedField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string PostInstallDriverState
        {
            get
            {
                return this.postInstallDriverStateField;
            }
            set
            {
                this.postInstallDriverStateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string PostInstallDriverVersion
        {
            get
            {
                return this.postInstallDriverVersionField;
            }
            set
            {
                this.postInstallDriverVersionField = value;
            }
        }

        /// <remarks/>
        public long PostWindowsRollbackDriverDate
        {
            get
            {
                return this.postWindowsRollbackDriverDateField;
            }
            set
            {
                this.postWindowsRollbackDriverDateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PostWindowsRollbackDriverDateSpecified
        {
            get
            {
                return this.postWindowsRollbackDriverDateSpecifiedField;
            }
            set
            {
                this.postWindowsRollbackDriverDateSpecifiedField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string PostWindowsRollbackDriverState
        {
            get
            {
                return this.postWindowsRollbackDriverStateField;
            }
            set
            {
                this.postWindowsRollbackDriverStateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string PostWindowsRollbackDriverVersion
        {
            get
            {
                return this.postWindowsRollbackDriverVersionField;
            }
            set
            {
                this.postWindowsRollbackDriverVersionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ProposionID
        {
            get
            {
                return this.proposionIDField;
            }
            set
            {
                this.proposionIDField = value;
            }
        }

        /// <remarks/>
        public DriverInstallationResult Result
        {
            get
            {
                return this.resultField;
            }
            set
            {
                this.resultField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResultSpecified
        {
            get
            {
                return this.resultSpecifiedField;
            }
            set
            {
                this.resultSpecifiedField = value;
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

        /// <remarks/>
        public DriverInstallationResult WindowsRollbackResult
        {
            get
            {
                return this.windowsRollbackResultField;
            }
            set
            {
                this.windowsRollbackResultField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WindowsRollbackResultSpecified
        {
            get
            {
                return this.windowsRollbackResultSpecifiedField;
            }
            set
            {
                this.windowsRollbackResultSpecifiedField = value;
            }
        }
    }
}
