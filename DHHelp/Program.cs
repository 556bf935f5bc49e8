/*
 * Entry point only calls LocalHelper.OpenSupportPage and ignores its command-line arguments.
 */
using Microsoft.Win32;
using System.Windows.Forms;
namespace DHHelp
{
    class Program
    {
        static void Main(string[] args)
        {
            LocalHelper.OpenSupportPage();
        }
    }
}
