/*
 * Every call and every event subscription goes straight to one burn method, created with the
 * instance. Handlers added here are attached to that method and removed from it, so they fire
 * whenever and however the method raises them.
 */
using System.Collections.Generic;
using Cytebex.Common.BurningUtility.BurnMethods;
using Cytebex.Common.BurningUtility.Devices;

namespace Cytebex.Common.BurningUtility
{
    /// <summary>
    /// Burns files with the Windows Explorer method. Its events are those of the method.
    /// </summary>
    public class BurningUtil : IBurningUtil
    {
        /// <summary>
        /// Created once and never replaced, so handlers attached through the events below stay
        /// attached across successive burns.
        /// </summary>
        private readonly IBurnMethod burnMethod = new BurnWindowsExplorer();

        public event BurningCompleted BurnCompleted
        {
            add { burnMethod.BurnCompleted += value; }
            remove { burnMethod.BurnCompleted -= value; }
        }

        public event BurningError BurnError
        {
            add { burnMethod.BurnError += value; }
            remove { burnMethod.BurnError -= value; }
        }

        public event BurningProggressChanged BurnProgressChanged
        {
            add { burnMethod.BurnProgressChanged += value; }
            remove { burnMethod.BurnProgressChanged -= value; }
        }

        public void StartBurn(IEnumerable<string> files, IBurningDevice device)
        {
            // Files and device are passed on unchanged, so any checking or failure comes from the
            // burn method.
            burnMethod.StartBurn(files, device);
        }

        public void CancelBurn()
        {
            burnMethod.CancelBurn();
        }
    }
}
