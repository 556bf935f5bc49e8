/*
 * Contract that writes devices to an index file and reads a file back as a driver request.
 */
namespace Cytebex.DriverHound.Index
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Cytebex.DriverHound.DriverStore;    

    internal interface IIndexManager
    {
        void Export(List<Device> devices, string fileName);

        DriverRequest Import(string fileName);
    }
}
