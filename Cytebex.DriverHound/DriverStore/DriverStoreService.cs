namespace Cytebex.DriverHound.DriverStore
{
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// SOAP 1.1 proxy of the driver store web service. Its address is the DriverStoreServiceUrl
    /// setting.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "BasicHttpBinding_IDriverStoreService", Namespace = "http://tempuri.org/")]
    public class DriverStoreService : System.Web.Services.Protocols.SoapHttpClientProtocol
    {

        /// <remarks/>
        public DriverStoreService()
        {
            this.Url = DriverStoreSettings.Default.DriverStoreServiceUrl;
        }

        /// <summary>
        /// Asks the service for the newer drivers of the request's devices.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IDriverStoreService/FindUpdates", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public DriverResponse FindUpdates([System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] DriverRequest request)
        {
            object[] results = this.Invoke("FindUpdates", new object[] {
                        request});
            return ((DriverResponse)(results[0]));
        }

        /// <summary>
        /// Sends the outcome of the drivers installed or rolled back in a session.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IDriverStoreService/ReportResults", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ReportResults([System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] string sessionId, [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)] string instanceId, [System.Xml.Serialization.XmlArrayAttribute(IsNullable = true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace = "http://schemas.datacontract.org/2004/07/Cytebex.DriverHound.DriverService")] DriverInstallationInfo[] results)
        {
            this.Invoke("ReportResults", new object[] {
                        sessionId,
                        instanceId,
                        results});
        }
    }
}
