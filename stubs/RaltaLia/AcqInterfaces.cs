// Stand-in for the acquisition host's interfaces (the host program and its data-acquisition
// module are not part of this project): the members the instrument and the host stand-in call.
using System;
using System.Collections;

namespace RaltaLia.AcqInterfaces
{
    /// <summary>
    /// Factory served over .NET Remoting: the host serves one, and so does the instrument.
    /// </summary>
    public interface IFactory
    {
        object CreateInstance(Type interfaceType, object[] args);
        object GetMultiInstanceOf(Type type, int index);
    }
}

namespace RaltaLia.LVDacEms.LVEmsCommon
{
    /// <summary>
    /// Global types shared between the host, its data-acquisition module and the instruments.
    /// </summary>
    public class LVEmsGlobal
    {
        public enum ErrorType
        {
            NoError = 0,
            ErrorChopperE2, ErrorChopperI2, ErrorChopperE3, ErrorChopperI3, ErrorChopperE4, ErrorChopperI4,
            ErrorFeedbackE4, ErrorFeedbackI4, ErrorFeedbackAI2, ErrorFeedbackE4I4, ErrorRefInputAI1,
            ErrorChopperAI1AI2AI3, ErrorThyristorE4, ErrorThyristorAI1, ErrorThyristorE3, ErrorThyristorI4,
            ErrorThyristorAI2, ErrorThyristorE3I4,
            ErrorPWMRectE1, ErrorPWMRectE2, ErrorPWMRectE3, ErrorPWMRectE4,
            ErrorPWMRectI1, ErrorPWMRectI2, ErrorPWMRectI3, ErrorPWMRectI4,
            ErrorHomeE2, ErrorHomeE3, ErrorHomeE4, ErrorHomeI2, ErrorHomeI3, ErrorHomeI4,
            ErrorSyncE3, ErrorSyncE4,
            ErrorStatComE1, ErrorStatComE2, ErrorStatComE3, ErrorStatComE4,
            ErrorStatComI1, ErrorStatComI2, ErrorStatComI3, ErrorStatComI4,
            ErrorSvcE3, ErrorSvcE4, ErrorSvcI3, ErrorSvcI4,
            ErrorPmsmAI1, ErrorPmsmAI2, ErrorPmsmAI3, ErrorPmsmAI4, ErrorPmsmE4, ErrorPmsmI3, ErrorPmsmI4,
            ErrorGeneratorE2, ErrorGeneratorE3, ErrorGeneratorE4, ErrorGeneratorI3, ErrorGeneratorI4
        }

        public enum ACNetwork
        {
            Network50Hz = 0,
            Network60Hz,
            Network50HzSinglePhase,
            Network60HzSinglePhase
        }

        public enum ConnectionState
        {
            Connected = 0,
            Unconnected
        }
    }

    /// <summary>
    /// Receives one harmonic acquisition: three blocks of 43 values (levels, % of DC, % of 1f).
    /// </summary>
    public delegate void HarmonicAcqHandler(float[] data);

    /// <summary>
    /// The host's data-acquisition module, as the instrument sees it.
    /// </summary>
    public interface IEmsDaiController
    {
        string GetModuleSerialNumber();
        float GetFundamentalFreq();
        LVEmsGlobal.ErrorType SetStartHarmonicAcq(bool start);
        /// <summary>Settings that the harmonic acquisition uses: input, fundamental type and value.</summary>
        void SetHarmonicSettings(int input, int fundFreqType, float fundFreqValue);
        /// <summary>Raised with each harmonic acquisition.</summary>
        event HarmonicAcqHandler HarmonicAcqDone;
    }

    /// <summary>
    /// State of an instrument that the host saves and restores.
    /// </summary>
    public interface IEmsSerializable
    {
    }
}

namespace RaltaLia.Instruments
{
    using RaltaLia.LVDacEms.LVEmsCommon;

    [Serializable]
    public class LVInstrumentEventArgs : EventArgs
    {
        public LVInstrumentEventArgs(IInstrument instrument, int index)
        {
            Instrument = instrument;
            Index = index;
        }

        public IInstrument Instrument { get; private set; }
        public int Index { get; private set; }
    }

    [Serializable]
    public class LVSavedStateEventArgs : EventArgs
    {
        public LVSavedStateEventArgs(object state, Type stateType)
        {
            State = state;
            StateType = stateType;
        }

        public object State { get; private set; }
        public Type StateType { get; private set; }
    }

    public delegate void InstrumentClosingHandler(LVInstrumentEventArgs e);
    public delegate void InstrumentLoadedHandler(LVInstrumentEventArgs e);
    public delegate void InstrumentSavingStateHandler(LVSavedStateEventArgs e);

    public interface IInstrument
    {
        event InstrumentClosingHandler Closing;
        event InstrumentLoadedHandler Loaded;
    }

    public interface ISavingStateInstrument
    {
        event InstrumentSavingStateHandler SavingState;
    }

    /// <summary>
    /// What the host asks of the instrument's main window.
    /// </summary>
    public interface IWindowsFormProxy
    {
        void Close();
        void SetLanguage(string language);
        void GetTableSetting(ref string instrument, ref string instrumentName, ref ArrayList setting);
        void GetTableData(ref ArrayList data);
        IEmsSerializable GetSettings();
        void SetSettings(IEmsSerializable settings, string daiVersion);
        void AIChanged(int[] types);
        void UnitsChanged(int unitsType);
        void SetACNetwork(LVEmsGlobal.ACNetwork network);
        void SetConnectionState(string serialNumber, LVEmsGlobal.ConnectionState state);
        LVEmsGlobal.ConnectionState GetConnectionState();
    }
}
