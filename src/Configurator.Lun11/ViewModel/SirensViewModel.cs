/*
 * Builds the list of siren view models, one per extender plus one more, and exposes the secure and
 * fire siren timeouts together with flags that compare them to the original configuration. The
 * list is rebuilt on construction and on every Update, before the bindings are refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeRex.Lun11.Model;

namespace NorbeRex.Lun11.ViewModel
{
    public class SirensViewModel : Lun11ViewModelBase
    {
        public SirensViewModel(BaseLun11ConfigurationProxy model)
            : base(model)
        {
            // The siren list is built before CloneSiren is called on the model.
            CalculateSirensCount();
            _model.CloneSiren();
        }

        protected virtual void CalculateSirensCount()
        {
            // The extender count arrives as text from a new ZonesViewModel over the same model;
            // int.Parse throws if that text is not an integer.
            var countExtenders = int.Parse(new ZonesViewModel(_model as Lun11ConfigurationProxy).ExtendersCount);
            // One siren more than extenders: with "2" extenders, indexes 0, 1 and 2 give sirens
            // numbered 1 to 3.
            countExtenders++;
            Sirens = Enumerable.Range(0, countExtenders).Select(i => new SirenViewModel(_model as Lun11ConfigurationProxy, i)).ToList();
        }

        #region Bindings

        public override void Update()
        {
            CalculateSirensCount();
            // Rebuilding first means the refreshed bindings see a list that matches the current
            // extender count.
            UpdateBinding(this);
        }

        public List<SirenViewModel> Sirens { get; set; }

        public UInt16 SecureTimeout
        {
            get { return ((Lun11ConfigurationProxy)_model).Configuration.SirenTimeouts.Secure; }
            set
            {
                ((Lun11ConfigurationProxy)_model).Configuration.SirenTimeouts.Secure = value;
                // The model is written first, so IsChangedSecureTimeout compares the new value
                // with the original.
                OnPropertyChanged("IsChangedSecureTimeout");
            }
        }

        public UInt16 FireTimeout
        {
            get { return ((Lun11ConfigurationProxy)_model).Configuration.SirenTimeouts.Fire; }
            set
            {
                ((Lun11ConfigurationProxy)_model).Configuration.SirenTimeouts.Fire = value;
                OnPropertyChanged("IsChangedFireTimeout");
            }
        }

        #region Original properties for check if values was changed.

        public UInt16 OriginalSecureTimeout
        {
            get { return ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.SirenTimeouts.Secure; }
            set { }
        }

        public UInt16 OriginalFireTimeout
        {
            get { return ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.SirenTimeouts.Fire; }
            set { }
        }

        public bool IsChangedSecureTimeout
        {
            get { return !SecureTimeout.Equals(OriginalSecureTimeout); }
        }

        public bool IsChangedFireTimeout
        {
            get { return !FireTimeout.Equals(OriginalFireTimeout); }
        }
        #endregion

        #endregion
    }
}
