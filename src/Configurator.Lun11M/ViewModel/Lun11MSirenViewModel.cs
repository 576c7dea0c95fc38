/*
 * Adds a per-siren key-fob acknowledgement option to the base siren view model. The option is one
 * bit of the ushort SirenKeyFobAck mask in the Lun11M configuration at bit Number - 1, so siren 1
 * uses bit 0 and siren 3 uses bit 2. IsChangedSirenKeyFobAck compares the live bit with the same
 * bit in the original configuration.
 */
using System;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11M.Model;

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MSirenViewModel : SirenViewModel
    {
        public Lun11MSirenViewModel(BaseLun11ConfigurationProxy model, int number)
            : base(model, number)
        {
        }

        private Lun11ConfigurationProxy Lun11ConfigurationProxy { get { return _model as Lun11ConfigurationProxy; } }

        public bool SirenKeyFobAck
        {
            get
            {
                return (((Lun11MConfiguration)this.Lun11ConfigurationProxy.Configuration).SirenKeyFobAck & (ushort)(1 << (this.Number - 1))) > (ushort)0;
            }
            set
            {
                // Setting ORs this siren's bit in and clearing ANDs it out, so the other sirens'
                // bits stay as they are.
                if (value)
                {
                    ((Lun11MConfiguration)this.Lun11ConfigurationProxy.Configuration).SirenKeyFobAck |= (ushort)((uint)(ushort)1 << (this.Number - 1));
                }
                else
                {
                    ((Lun11MConfiguration)this.Lun11ConfigurationProxy.Configuration).SirenKeyFobAck &= (ushort)~((uint)(ushort)1 << (this.Number - 1));
                }
                this.OnPropertyChanged("IsChangedSirenKeyFobAck");
            }
        }
        public bool IsChangedSirenKeyFobAck
        {
            get { return !SirenKeyFobAck.Equals(OriginSirenKeyFobAck); }
        }

        protected bool OriginSirenKeyFobAck
        {
            get
            {
                var configuration = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                // Returns false when no original Lun11 proxy is available.
                return configuration != null && (((Lun11MConfiguration)configuration.Configuration).SirenKeyFobAck & (1 << (this.Number - 1))) > 0;
            }
        }
    }
}
