using System.Collections.Generic;
using Cytebex.Common.BurningUtility.Devices;

namespace Cytebex.Common.BurningUtility
{
    /// <summary>
    /// Burns files onto the disc in a burning device.
    /// </summary>
    public interface IBurningUtil
    {
        event BurningCompleted BurnCompleted;
        event BurningError BurnError;
        event BurningProggressChanged BurnProgressChanged;

        void StartBurn(IEnumerable<string> files, IBurningDevice device);
        void CancelBurn();
    }
}
