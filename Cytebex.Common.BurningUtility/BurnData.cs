namespace Cytebex.Common.BurningUtility
{
    /// <summary>
    /// State of one burn: the recorder, and the sectors written so far for the progress.
    /// </summary>
    public class BurnData
    {
        public string uniqueRecorderId;
        public long startLba;
        public long lastWrittenLba;
        public long sectorCount;
    }
}
