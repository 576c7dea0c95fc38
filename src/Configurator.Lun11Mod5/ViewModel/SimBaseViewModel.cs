/*
 * Serves as the common base for per-SIM view models. It stores the SIM index that derived classes
 * use to pick their entry in the configuration, and it offers helpers that convert phone numbers
 * between their stored and displayed forms. ChangeImagePath is an empty hook that derived classes
 * override and that Update calls before RaiseRefreshed.
 */
using System.Diagnostics;
using NorbeRex.Lun11Mod5.Model;

namespace NorbeRex.Lun11Mod5.ViewModel
{
    /// <summary>
    ///     The SimBaseViewModel class
    /// </summary>
    public class SimBaseViewModel : Lun11m5ViewModelBase
    {
        /// <summary>
        /// The SIM index into per-SIM configuration arrays; the single-argument constructor sets it
        /// to 0.
        /// </summary>
        protected byte m_SimNumber;
        private const string SimNumberMustPositive = "simNumber must be positive";

        /// <summary>
        ///     Initializes a new instance of the SimBaseViewModel class
        /// </summary>
        /// <param name="model"></param>
        public SimBaseViewModel(BaseLun11m5ConfigurationProxy model) : this(model, 0)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the SimBaseViewModel class
        /// </summary>
        /// <param name="model"></param>
        /// <param name="simNumber"></param>
        public SimBaseViewModel(BaseLun11m5ConfigurationProxy model, byte simNumber) : base(model)
        {
            Debug.Assert(simNumber >= 0, SimNumberMustPositive);

            m_SimNumber = simNumber;
        }

        protected static string GetPhoneNumber(string number)
        {
            // Strips every trailing ';' so the number displays without its stored terminator, for
            // example "123;" → "123"; null or empty input yields an empty string.
            return string.IsNullOrEmpty(number) ? string.Empty : number.TrimEnd(';');
        }

        protected static string SetPhoneNumber(string number)
        {
            // Appends one ';' terminator, which GetPhoneNumber removes again; a null input yields
            // ";".
            return number + ";";
        }

        protected virtual void ChangeImagePath()
        {
        }

        public override void Update()
        {
            ChangeImagePath();
            RaiseRefreshed();
        }

        protected void SetNewValueEnabledVoiceorCSDChannel(bool enabled, bool IsCSD)
        {
            if (enabled & IsCSD)
            {
                if (new CSDViewModel(_model, m_SimNumber).Enabled)
                    new CSDViewModel(_model, m_SimNumber).Enabled = !enabled;
            }
            if (enabled & !IsCSD)
            {
                if (new VoiceViewModel(_model, m_SimNumber).Enabled)
                    new VoiceViewModel(_model, m_SimNumber).Enabled = !enabled;
            }
        }
    }
}
