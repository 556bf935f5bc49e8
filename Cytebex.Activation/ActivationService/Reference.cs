namespace Cytebex.Activation.ActivationService {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.225")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/ActivationServiceModel")]
    public enum Product {
        
        /// <remarks/>
        RegServe,
        
        /// <remarks/>
        RegDefense,
        
        /// <remarks/>
        DriverHound,
        
        /// <remarks/>
        Xippit,
        
        /// <remarks/>
        DriverHoundAgent,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.225")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/ActivationServiceModel")]
    public enum ActivationResponse {
        
        /// <remarks/>
        SerialKeyInvalid,
        
        /// <remarks/>
        SerialKeyValid,
        
        /// <remarks/>
        SerialKeyExpired,
        
        /// <remarks/>
        SerialKeyNearExpiration,
        
        /// <remarks/>
        NumberOfActivationsExceeded,
        
        /// <remarks/>
        SerialKeyValidAndActivationJustOccured,
        
        /// <remarks/>
        SerialKeyExistsAndDeactivationJustOccured,
        
        /// <remarks/>
        SerialKeyBlocked,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void ActivateCompletedEventHandler(object sender, ActivateCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void DeactivateCompletedEventHandler(object sender, DeactivateCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="BasicHttpBinding_IActivation", Namespace="http://tempuri.org/")]
    public partial class Activation : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public Activation() {
            this.Url = global::Cytebex.Activation.Properties.Settings.Default.Cytebex_Activation_ActivationService_Activation;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IActivation/Activate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ActivationInfo Activate(Product product, [System.Xml.Serialization.XmlIgnoreAttribute()] bool productSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string serialKey, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string computerId, System.DateTime date, [System.Xml.Serialization.XmlIgnoreAttribute()] bool dateSpecified, int osMajor, [System.Xml.Serialization.XmlIgnoreAttribute()] bool osMajorSpecified, int osMinor, [System.Xml.Serialization.XmlIgnoreAttribute()] bool osMinorSpecified, int suiteMask, [System.Xml.Serialization.XmlIgnoreAttribute()] bool suiteMaskSpecified, int productType, [System.Xml.Serialization.XmlIgnoreAttribute()] bool productTypeSpecified, int buildNumber, [System.Xml.Serialization.XmlIgnoreAttribute()] bool buildNumberSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string csdVersion, int servicePackMajor, [System.Xml.Serialization.XmlIgnoreAttribute()] bool servicePackMajorSpecified, int servicePackMinor, [System.Xml.Serialization.XmlIgnoreAttribute()] bool servicePackMinorSpecified, bool is64Bit, [System.Xml.Serialization.XmlIgnoreAttribute()] bool is64BitSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string model, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string manufacturer, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string machineName, int platform, [System.Xml.Serialization.XmlIgnoreAttribute()] bool platformSpecified) {
            object[] results = this.Invoke("Activate", new object[] {
                        product, productSpecified, serialKey, computerId, date, dateSpecified, osMajor, osMajorSpecified, osMinor, osMinorSpecified, suiteMask, suiteMaskSpecified, productType, productTypeSpecified, buildNumber, buildNumberSpecified, csdVersion, servicePackMajor, servicePackMajorSpecified, servicePackMinor, servicePackMinorSpecified, is64Bit, is64BitSpecified, model, manufacturer, machineName, platform, platformSpecified});
            return ((ActivationInfo)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IActivation/Deactivate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ActivationInfo Deactivate(Product product, [System.Xml.Serialization.XmlIgnoreAttribute()] bool productSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string serialKey, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string computerId, System.DateTime date, [System.Xml.Serialization.XmlIgnoreAttribute()] bool dateSpecified, int osMajor, [System.Xml.Serialization.XmlIgnoreAttribute()] bool osMajorSpecified, int osMinor, [System.Xml.Serialization.XmlIgnoreAttribute()] bool osMinorSpecified, int suiteMask, [System.Xml.Serialization.XmlIgnoreAttribute()] bool suiteMaskSpecified, int productType, [System.Xml.Serialization.XmlIgnoreAttribute()] bool productTypeSpecified, int buildNumber, [System.Xml.Serialization.XmlIgnoreAttribute()] bool buildNumberSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string csdVersion, int servicePackMajor, [System.Xml.Serialization.XmlIgnoreAttribute()] bool servicePackMajorSpecified, int servicePackMinor, [System.Xml.Serialization.XmlIgnoreAttribute()] bool servicePackMinorSpecified, bool is64Bit, [System.Xml.Serialization.XmlIgnoreAttribute()] bool is64BitSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string model, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string manufacturer, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string machineName, int platform, [System.Xml.Serialization.XmlIgnoreAttribute()] bool platformSpecified) {
            object[] results = this.Invoke("Deactivate", new object[] {
                        product, productSpecified, serialKey, computerId, date, dateSpecified, osMajor, osMajorSpecified, osMinor, osMinorSpecified, suiteMask, suiteMaskSpecified, productType, productTypeSpecified, buildNumber, buildNumberSpecified, csdVersion, servicePackMajor, servicePackMajorSpecified, servicePackMinor, servicePackMinorSpecified, is64Bit, is64BitSpecified, model, manufacturer, machineName, platform, platformSpecified});
            return ((ActivationInfo)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.225")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/ActivationServiceModel")]
    public partial class ActivationInfo {
        
        /// <remarks/>
        public int ActivatedInstances;
        
        /// <remarks/>
        public System.DateTime Date;
        
        /// <remarks/>
        public System.DateTime Expires;
        
        /// <remarks/>
        public int InstancesNumber;
        
        /// <remarks/>
        public ActivationResponse Validity;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ActivateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ActivateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ActivationInfo Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ActivationInfo)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DeactivateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal DeactivateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ActivationInfo Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ActivationInfo)(this.results[0]));
            }
        }
    }
}
