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
}
