/*
 * Sends application error reports to the reporting service over SOAP. SubmitError blocks until the
 * service answers. SubmitErrorAsync returns at once and reports the outcome through
 * SubmitErrorCompleted. ApplicationError is the payload that both calls serialize.
 */
namespace UnifiedReportManager.ReportingServiceReference {
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// SOAP client of the reporting service; the address is the ReportingServiceUrl setting.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="BasicHttpBinding_IReportingService", Namespace="http://tempuri.org/")]
    public partial class ReportingService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Created on the first async call and reused for every later one.
        /// </summary>
        private System.Threading.SendOrPostCallback SubmitErrorOperationCompleted;
        
        public ReportingService() {
            // Each instance reads the URL once at construction. Assigning Url later redirects only
            // that instance.
            this.Url = global::Cytebex.Utils.Log.Properties.Settings.Default.ReportingServiceUrl;
        }
        
        /// <summary>
        /// Handlers get only the error, the cancel flag and the user state, because the operation
        /// returns nothing.
        /// </summary>
        public event System.ComponentModel.AsyncCompletedEventHandler SubmitErrorCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IReportingService/SubmitError", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SubmitError([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] ApplicationError error) {
            // Through SoapHttpClientProtocol.Invoke, a failure surfaces here as an exception, such
            // as a SoapException or WebException.
            this.Invoke("SubmitError", new object[] {
                        error});
        }
        
        /// <summary>
        /// Returns at once; a failure reaches only SubmitErrorCompleted.
        /// </summary>
        public void SubmitErrorAsync(ApplicationError error) {
            this.SubmitErrorAsync(error, null);
        }
        
        /// <summary>
        /// userState comes back unchanged in the event arguments, so callers can tell overlapping
        /// calls apart.
        /// </summary>
        public void SubmitErrorAsync(ApplicationError error, object userState) {
            if ((this.SubmitErrorOperationCompleted == null)) {
                this.SubmitErrorOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSubmitErrorOperationCompleted);
            }
            // InvokeAsync later passes an InvokeCompletedEventArgs to the callback, posted through
            // the caller's synchronization context when one exists.
            this.InvokeAsync("SubmitError", new object[] {
                        error}, this.SubmitErrorOperationCompleted, userState);
        }
        
        private void OnSubmitErrorOperationCompleted(object arg) {
            // With no handler subscribed, the outcome, including any error, is dropped.
            if ((this.SubmitErrorCompleted != null)) {
                // The cast holds because InvokeAsync always passes an InvokeCompletedEventArgs to
                // this callback.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SubmitErrorCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
    
    /// <summary>
    /// An error of an installed application, sent with the machine it happened on.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/ReportingServiceModel")]
    public partial class ApplicationError {
        
        /// <summary>
        /// Every property is serialized as an element of the ReportingServiceModel namespace given
        /// on the type.
        /// </summary>
        public string ComputerId { get; set; }
        
        public string Description { get; set; }
        
        public string ApplicationVersion { get; set; }
        
        public string LoggedUser { get; set; }
        
        public string OperationSystem { get; set; }
        
        /// <summary>
        /// The array items are placed in the serialization Arrays namespace, so each string is
        /// written as a string element of that namespace.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
        public string[] InstalledSoftware { get; set; }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
        public string[] Processes { get; set; }
        
        /// <summary>
        /// StackTrace is a plain string, so the caller formats it before sending.
        /// </summary>
        public string StackTrace { get; set; }
    }
}
