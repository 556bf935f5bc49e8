/*
 * Identifies a disc recorder only by its position in the disc master's recorder list.
 */
namespace Cytebex.Common.BurningUtility.Devices
{
    public class BurningDevice : IBurningDevice
    {
        public BurningDevice(int index)
        {
            Index = index;
        }

        public int Index { get; private set; }
    }
}
