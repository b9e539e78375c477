using System;
using System.Windows.Forms;
using RaltaLia.LVDacEms.LVEmsCommon;

namespace RaltaLia.Instruments.BraleTra
{
    /// <summary>
    /// The harmonic analyzer module, fed by the host's data-acquisition module.
    /// </summary>
    public class BraleTraEmsModule : BraleTraModule
    {
        /// <summary>
        /// Index of the data-acquisition module the instrument reads: the first one.
        /// </summary>
        private const int Module9063Index = 0;

        public BraleTraEmsModule(IntPtr hParent, BraleTraSettings setting)
            : base(hParent, setting)
        {
        }

        public override void StartInstrument(Type instrument)
        {
            InitializeAcq();
        }

        /// <summary>
        /// Selects the data-acquisition module and receives its harmonic acquisitions.
        /// </summary>
        protected override void InitializeAcq()
        {
            IEmsDaiController controller = (IEmsDaiController)AcqFactory.GetMultiInstanceOf(typeof(IEmsDaiController), Module9063Index);
            ((BraleTraModuleForm)ModuleForm).SetModule9063Index(Module9063Index);
            controller.HarmonicAcqDone += OnHarmonicAcq;
        }

        /// <summary>
        /// Keeps each acquisition and shows it on the form's thread.
        /// </summary>
        public void OnHarmonicAcq(float[] data)
        {
            acqData = data;
            ModuleForm.BeginInvoke(new MethodInvoker(delegate { ((BraleTraModuleForm)ModuleForm).UpdateData(data); }));
        }
    }
}
