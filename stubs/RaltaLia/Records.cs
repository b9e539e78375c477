// Stand-in for the instrument framework's measurement-table records, handed to the host.
using System;

namespace RaltaLia
{
    /// <summary>One value of the measurement table.</summary>
    [Serializable]
    public class LVRecordData
    {
        public LVRecordData(string recorder, string name, float value)
        {
            Recorder = recorder;
            Name = name;
            Value = value;
        }

        public string Recorder { get; private set; }
        public string Name { get; private set; }
        public float Value { get; private set; }
    }

    /// <summary>One column of the measurement table: its name and unit.</summary>
    [Serializable]
    public class LVRecordSetting
    {
        public LVRecordSetting()
        {
        }

        public LVRecordSetting(string recorder, string name, string units, string format)
        {
            Recorder = recorder;
            Name = name;
            Units = units;
            Format = format;
        }

        public string Recorder { get; private set; }
        public string Name { get; private set; }
        public string Units { get; private set; }
        public string Format { get; private set; }
    }
}
