/*
 * Builds the siren list for the device and exposes the siren timeouts and the siren-control
 * switch. The list always starts with siren 0. It gains one SirenViewModel for each enabled
 * extender whose two-bit type resolves to the Lun11H name. The list is rebuilt on every Update, so
 * toggling the control switch or any refresh derives it again from the configuration. Timeouts and
 * the control flag follow the current, Original and IsChanged pattern against the baseline proxy.
 */
using System;
using System.Collections.Generic;
using NorbeRex.Lun11Mod5.Model;
using Languages;
using NorbeRex.Lun11Mod5.Model.Enums;

namespace NorbeRex.Lun11Mod5.ViewModel
{
    public class SirensViewModel : Lun11m5ViewModelBase
    {
        private Lun11m5ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11m5ConfigurationProxy; }
        }

        private Lun11m5ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun11m5ConfigurationProxy; }
        }

        public SirensViewModel(BaseLun11m5ConfigurationProxy model)
            : base(model)
        {
            CalculateSirensCount();
            _model.CloneSiren();
        }

        // подсчет количества динамиков
        protected void CalculateSirensCount()
        {
            // Creates a new list object on each call, so views bound to the old list see the new
            // one only after UpdateBinding runs.
            Sirens = new List<SirenViewModel> {new SirenViewModel(_model, 0)};
            for(int i = 1; i <= Language.MaxExtenders; ++i)
            {
                byte j = (byte)i;
                // Bit i-1 of EnableExtender flags extender i; extenders without that bit get no
                // siren.
                if ((ConfigProxy.Configuration.EnableExtender & (1 << (i - 1))) > 0)
                {
                    // Each extender has a two-bit type field at bit (i-1)*2 of ExtendersType. For
                    // i = 3 and ExtendersType 0x30, the shift is 4 and the type value is 3.
                    var typEx = (ExtenderType)(int)((ConfigProxy.Configuration.ExtendersType >> ((i - 1) * 2)) & 3);
                    string typeExs;
                    // A type missing from the name table is treated as Lun11H, so that extender
                    // still gets a siren.
                    if (!ExtenderViewModel.ExtenderTypes.TryGetValue(typEx, out typeExs))
                        typeExs = Language.ExtenderType_Lun11H;
                    if (typeExs == Language.ExtenderType_Lun11H)
                    {
                        Sirens.Add(new SirenViewModel(_model, j));
                    }
                    else
                    {
                        // Removal matches by Number through SirenViewModel.Equals, so it drops any
                        // entry for extender j.
                        Sirens.Remove(new SirenViewModel(_model, j));
                    }
                }
                else
                {
                    Sirens.Remove(new SirenViewModel(_model, j));
                }
            }
        }

        public override void Update()
        {
            CalculateSirensCount();
            UpdateBinding(this);
        }

        public List<SirenViewModel> Sirens { get; set; }

        public ushort SecureTimeout
        {
            get { return ConfigProxy.Configuration.SirenTimeouts.Secure; }
            set
            {
                ConfigProxy.Configuration.SirenTimeouts.Secure = value;
                OnPropertyChanged("IsChangedSecureTimeout");
            }
        }

        public ushort FireTimeout
        {
            get { return ConfigProxy.Configuration.SirenTimeouts.Fire; }
            set
            {
                ConfigProxy.Configuration.SirenTimeouts.Fire = value;
                OnPropertyChanged("IsChangedFireTimeout");
            }
        }

        public ushort OriginalSecureTimeout
        {
            get
            {
                return ConfigProxyOrig.Configuration.SirenTimeouts.Secure;
            }
        }

        public ushort OriginalFireTimeout
        {
            get
            {
                return ConfigProxyOrig.Configuration.SirenTimeouts.Fire;
            }
        }

        public bool IsChangedSecureTimeout
        {
            get { return !SecureTimeout.Equals(OriginalSecureTimeout);}
        }

        public bool IsChangedFireTimeout
        {
            get { return !FireTimeout.Equals(OriginalFireTimeout); }
        }

        public bool CheckSirenCtrl
        {
            get { return (ConfigProxy.Configuration.BellControlEnable & 0x01) == 0x01; }
            set
            {
                // Writes the whole byte as 1 or 0, so any other bits of BellControlEnable are
                // cleared. Update then rebuilds the siren list and refreshes bindings.
                ConfigProxy.Configuration.BellControlEnable = value ? (byte)1 : (byte)0;
                OnPropertyChanged("IsChangedCheckSirenCtrl");
                Update();
            }
        }

        public bool IsChangedCheckSirenCtrl
        {
            get
            {
                return !CheckSirenCtrl.Equals(OriginalCheckSirenCtrl);
            }
        }

        public bool OriginalCheckSirenCtrl
        {
            get
            {
                return (ConfigProxyOrig.Configuration.BellControlEnable & 0x01) == 0x01;
            }
        }
    }
}
