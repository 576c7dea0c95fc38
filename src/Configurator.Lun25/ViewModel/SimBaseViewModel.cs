using System.Diagnostics;
using NorbeRex.Lun25.Model;

namespace NorbeRex.Lun25.ViewModel
{
    /// <summary>
    ///     The SimBaseViewModel class: a page bound to one SIM card (or channel) of the configuration
    /// </summary>
    public class SimBaseViewModel : Lun25ViewModelBase
    {
        protected byte m_SimNumber;
        private const string SimNumberMustPositive = "simNumber must be positive";

        /// <summary>
        ///     Initializes a new instance of the SimBaseViewModel class
        /// </summary>
        /// <param name="model"></param>
        public SimBaseViewModel(BaseLun25ConfigurationProxy model) : this(model, 0)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the SimBaseViewModel class
        /// </summary>
        /// <param name="model"></param>
        /// <param name="simNumber"></param>
        public SimBaseViewModel(BaseLun25ConfigurationProxy model, byte simNumber) : base(model)
        {
            Debug.Assert(simNumber >= 0, SimNumberMustPositive);

            m_SimNumber = simNumber;
        }

        protected static string GetPhoneNumber(string number)
        {
            return string.IsNullOrEmpty(number) ? string.Empty : number.TrimEnd(';');
        }

        protected static string SetPhoneNumber(string number)
        {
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
    }
}
