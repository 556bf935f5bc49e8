/*
 * Runs the DHHelp program on a Machine of its own and checks through the machine's ToolsLog that
 * it handed the installer-registered support page to the URL protocol handler.
 */
using System.Threading;
using Xunit;

namespace DriverHound.Tests
{
    public class DHHelpTests
    {
        [Fact]
        public void OpensTheSupportPageTheInstallerRegistered()
        {
            const string opened = "url.dll,FileProtocolHandler http://www.cytebex.com/products/driverhound/support.php";
            using (var machine = new Machine())
            {
                Assert.Equal(0, machine.Start("DHHelp"));
                // The program ends without waiting for the browser it starts.
                SpinWait.SpinUntil(() => machine.ToolsLog.Contains(opened), 10000);
                Assert.Contains(opened, machine.ToolsLog);
            }
        }
    }
}
