/*
 * Shared base for view models tied to one SIM slot: it keeps the slot number, converts phone
 * numbers to and from a semicolon-terminated form, and guards turning the SIM off.
 */
using System.Diagnostics;
using Configurator.Lun19.Model;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;

namespace NorbeRex.Lun19.ViewModel
{
    public class SimBaseViewModel : Lun11ViewModelBase
    {
        protected byte m_SimNumber;
        private const string SimNumberMustPositive = "simNumber must be positive";

        /// <summary>
        /// Uses SIM slot 0.
        /// </summary>
        public SimBaseViewModel(BaseLun11ConfigurationProxy model)
            : this(model, 0)
        {
        }

        public SimBaseViewModel(BaseLun11ConfigurationProxy model, byte simNumber)
            : base(model)
        {
            Debug.Assert(simNumber >= 0, SimNumberMustPositive);
            m_SimNumber = simNumber;
        }

        protected static string GetPhoneNumber(string number)
        {
            // Strips every trailing ';', so "123;;" gives "123"; null or empty gives "".
            return string.IsNullOrEmpty(number) ? string.Empty : number.TrimEnd(new char[] { ';' });
        }

        protected static string SetPhoneNumber(string number)
        {
            // Appends exactly one ';', so "123" becomes "123;", which GetPhoneNumber turns back
            // into "123".
            return number + ";";
        }

        protected virtual void ChangeImagePath()
        {
        }

        public override void Update()
        {
            // The image path is updated before the refresh event, so handlers see the new path.
            ChangeImagePath();
            RaiseRefreshed();
        }

        protected void SetNewValueEnabledSim(bool enabled)
        {
            var proxy = _model as Lun19ConfigurationProxy;
            // A disable request is ignored while GPRS or CSD/voice is still on for this slot; an
            // enable request always applies.
            if (!enabled && (new GprsViewModel(proxy, m_SimNumber).Enabled || new CSDVoiceViewModel(proxy, m_SimNumber).Enabled))
                return;
            new SimViewModel(proxy, m_SimNumber).Enabled = enabled;
        }
    }
}
