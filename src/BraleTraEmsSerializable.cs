using System;

namespace RaltaLia.LVDacEms.LVEmsCommon
{
    /// <summary>
    /// Saved state of the harmonic analyzer: the harmonic settings, as the host stores them.
    /// </summary>
    [Serializable]
    public class BraleTraEmsSerializable : IEmsSerializable
    {
        public int Input;
        public int ScaleType;
        public int ScaleSetting;
        public int FundFreqType;
        public float FundFreqValue;
        public int Harmonics;
        public int Cursors;
    }
}
