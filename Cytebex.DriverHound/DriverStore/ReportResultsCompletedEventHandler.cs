namespace Cytebex.DriverHound.DriverStore
{
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void ReportResultsCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
