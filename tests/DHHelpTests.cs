using Xunit;

namespace DriverHound.Tests
{
    public class DHHelpTests
    {
        [Fact]
        public void OpensTheSupportPageTheInstallerRegistered()
        {
            using (var machine = new Machine())
            {
                Assert.Equal(0, machine.Start("DHHelp"));
                Assert.Contains("url.dll,FileProtocolHandler http://www.cytebex.com/products/driverhound/support.php", machine.ToolsLog);
            }
        }
    }
}
