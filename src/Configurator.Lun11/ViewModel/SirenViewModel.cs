/*
 * Presents one siren's membership in each of sixteen groups as bindable booleans, backed by one
 * bit per siren inside each group's SirenMask in the working configuration. Every GroupN property
 * passes a zero-based group index to IsGroupEnabled or SetGroupEnabled, and the setter then raises
 * a notice for the matching IsChangedGroupN so the change flag is read again. OriginalGroupN reads
 * the same bit from the proxy returned by GetOriginalLunConfigurationProxy, and IsChangedGroupN
 * compares the two values. Equality and hashing depend only on the siren index.
 */
using System;
using NorbeRex.Lun11.Model;

namespace NorbeRex.Lun11.ViewModel
{
    /// <summary>
    /// Keeps no copy of group data of its own: every read and write goes straight to the group
    /// array of the wrapped model, so several SirenViewModel instances over one model edit the same
    /// masks.
    /// </summary>
    public class SirenViewModel : DecoratorViewModelBase
    {
        /// <summary>
        /// Zero-based siren index, used directly as the bit position in each group's SirenMask; it
        /// is set once in the constructor.
        /// </summary>
        private readonly int m_Number;

        public int Number
        {
            // One-based number for display, so index 0 shows as 1.
            get { return m_Number + 1; }
        }

        public string ExtenderNumber
        {
            // The first siren (Number 1, index 0) yields an empty string; later sirens are
            // numbered from 1 here, so index 2 gives Number 3 and the text "2".
            get { return Number == 1 ? string.Empty : (Number - 1).ToString(); }
        }

        /// <summary>
        /// number is the zero-based index; SirensViewModel passes 0 up to and including the
        /// extender count.
        /// </summary>
        public SirenViewModel(BaseLun11ConfigurationProxy model, int number)
            : base(model)
        {
            m_Number = number;
        }

        #region Bindings

        /// <summary>
        /// Group1 to Group16 map to zero-based group indexes 0 to 15; each setter writes the bit
        /// before raising the change notice, so IsChangedGroupN is read when the model already
        /// holds the new value.
        /// </summary>
        public bool Group1
        {
            get { return IsGroupEnabled(0); }
            set { SetGroupEnabled(value, 0); OnPropertyChanged("IsChangedGroup1"); }
        }

        public bool Group2
        {
            get { return IsGroupEnabled(1); }
            set { SetGroupEnabled(value, 1); OnPropertyChanged("IsChangedGroup2"); }
        }

        public bool Group3
        {
            get { return IsGroupEnabled(2); }
            set { SetGroupEnabled(value, 2); OnPropertyChanged("IsChangedGroup3"); }
        }

        public bool Group4
        {
            get { return IsGroupEnabled(3); }
            set { SetGroupEnabled(value, 3); OnPropertyChanged("IsChangedGroup4"); }
        }

        public bool Group5
        {
            get { return IsGroupEnabled(4); }
            set { SetGroupEnabled(value, 4); OnPropertyChanged("IsChangedGroup5"); }
        }

        public bool Group6
        {
            get { return IsGroupEnabled(5); }
            set { SetGroupEnabled(value, 5); OnPropertyChanged("IsChangedGroup6"); }
        }

        public bool Group7
        {
            get { return IsGroupEnabled(6); }
            set { SetGroupEnabled(value, 6); OnPropertyChanged("IsChangedGroup7"); }
        }

        public bool Group8
        {
            get { return IsGroupEnabled(7); }
            set { SetGroupEnabled(value, 7); OnPropertyChanged("IsChangedGroup8"); }
        }

        public bool Group9
        {
            get { return IsGroupEnabled(8); }
            set { SetGroupEnabled(value, 8); OnPropertyChanged("IsChangedGroup9"); }
        }

        public bool Group10
        {
            get { return IsGroupEnabled(9); }
            set { SetGroupEnabled(value, 9); OnPropertyChanged("IsChangedGroup10"); }
        }

        public bool Group11
        {
            get { return IsGroupEnabled(10); }
            set { SetGroupEnabled(value, 10); OnPropertyChanged("IsChangedGroup11"); }
        }

        public bool Group12
        {
            get { return IsGroupEnabled(11); }
            set { SetGroupEnabled(value, 11); OnPropertyChanged("IsChangedGroup12"); }
        }

        public bool Group13
        {
            get { return IsGroupEnabled(12); }
            set { SetGroupEnabled(value, 12); OnPropertyChanged("IsChangedGroup13"); }
        }

        public bool Group14
        {
            get { return IsGroupEnabled(13); }
            set { SetGroupEnabled(value, 13); OnPropertyChanged("IsChangedGroup14"); }
        }

        public bool Group15
        {
            get { return IsGroupEnabled(14); }
            set { SetGroupEnabled(value, 14); OnPropertyChanged("IsChangedGroup15"); }
        }

        public bool Group16
        {
            get { return IsGroupEnabled(15); }
            set { SetGroupEnabled(value, 15); OnPropertyChanged("IsChangedGroup16"); }
        }

        #region Original properties for check if values was changed.

        public bool OriginalGroup1
        {
            // Reads the same bit as Group1 but from the original configuration, so edits to the
            // working model leave it unchanged; the setter is empty, so a binding that writes to
            // it changes nothing.
            get { return ((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Groups[0].SirenMask & (1 << m_Number)) > 0; }
            set { }
        }

        public bool IsChangedGroup1
        {
            // True while the working bit differs from the original bit; ticking a group and then
            // unticking it clears the flag again, because only the two current values are
            // compared.
            get { return !Group1.Equals(OriginalGroup1); }
        }

        public bool OriginalGroup2
        {
            get { return ((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Groups[1].SirenMask & (1 << m_Number)) > 0; }
            set { }
        }

        public bool IsChangedGroup2
        {
            get { return !Group2.Equals(OriginalGroup2); }
        }

        public bool OriginalGroup3
        {
            get { return ((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Groups[2].SirenMask & (1 << m_Number)) > 0; }
            set { }
        }

        public bool IsChangedGroup3
        {
            get { return !Group3.Equals(OriginalGroup3); }
        }

        public bool OriginalGroup4
        {
            get { return ((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Groups[3].SirenMask & (1 << m_Number)) > 0; }
            set { }
        }

        public bool IsChangedGroup4
        {
            get { return !Group4.Equals(OriginalGroup4); }
        }

        public bool OriginalGroup5
        {
            get { return ((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Groups[4].SirenMask & (1 << m_Number)) > 0; }
            set { }
        }

        public bool IsChangedGroup5
        {
            get { return !Group5.Equals(OriginalGroup5); }
        }

        public bool OriginalGroup6
        {
            get { return ((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Groups[5].SirenMask & (1 << m_Number)) > 0; }
            set { }
        }

        public bool IsChangedGroup6
        {
            get { return !Group6.Equals(OriginalGroup6); }
        }

        public bool OriginalGroup7
        {
            get { return ((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Groups[6].SirenMask & (1 << m_Number)) > 0; }
            set { }
        }

        public bool IsChangedGroup7
        {
            get { return !Group7.Equals(OriginalGroup7); }
        }

        public bool OriginalGroup8
        {
            get { return ((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Groups[7].SirenMask & (1 << m_Number)) > 0; }
            set { }
        }

        public bool IsChangedGroup8
        {
            get { return !Group8.Equals(OriginalGroup8); }
        }

        public bool OriginalGroup9
        {
            get { return ((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Groups[8].SirenMask & (1 << m_Number)) > 0; }
            set { }
        }

        public bool IsChangedGroup9
        {
            get { return !Group9.Equals(OriginalGroup9); }
        }

        public bool OriginalGroup10
        {
            get { return ((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Groups[9].SirenMask & (1 << m_Number)) > 0; }
            set { }
        }

        public bool IsChangedGroup10
        {
            get { return !Group10.Equals(OriginalGroup10); }
        }

        public bool OriginalGroup11
        {
            get { return ((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Groups[10].SirenMask & (1 << m_Number)) > 0; }
            set { }
        }

        public bool IsChangedGroup11
        {
            get { return !Group11.Equals(OriginalGroup11); }
        }

        public bool OriginalGroup12
        {
            get { return ((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Groups[11].SirenMask & (1 << m_Number)) > 0; }
            set { }
        }

        public bool IsChangedGroup12
        {
            get { return !Group12.Equals(OriginalGroup12); }
        }

        public bool OriginalGroup13
        {
            get { return ((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Groups[12].SirenMask & (1 << m_Number)) > 0; }
            set { }
        }

        public bool IsChangedGroup13
        {
            get { return !Group13.Equals(OriginalGroup13); }
        }

        public bool OriginalGroup14
        {
            get { return ((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Groups[13].SirenMask & (1 << m_Number)) > 0; }
            set { }
        }

        public bool IsChangedGroup14
        {
            get { return !Group14.Equals(OriginalGroup14); }
        }

        public bool OriginalGroup15
        {
            get { return ((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Groups[14].SirenMask & (1 << m_Number)) > 0; }
            set { }
        }

        public bool IsChangedGroup15
        {
            get { return !Group15.Equals(OriginalGroup15); }
        }

        public bool OriginalGroup16
        {
            get { return ((_model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy).Configuration.Groups[15].SirenMask & (1 << m_Number)) > 0; }
            set { }
        }

        public bool IsChangedGroup16
        {
            get { return !Group16.Equals(OriginalGroup16); }
        }

        #endregion

        #endregion

        /// <summary>
        /// Tests bit m_Number of the group's SirenMask: for index 2 the test mask is 1 &lt;&lt; 2 =
        /// 4, so a SirenMask of 5 (binary 101) reports enabled and 3 (binary 011) reports disabled.
        /// </summary>
        private bool IsGroupEnabled(int groupNo)
        {
            return ((_model as Lun11ConfigurationProxy).Configuration.Groups[groupNo].SirenMask & (1 << m_Number)) > 0;
        }

        /// <summary>
        /// Sets or clears only this siren's bit, leaving the bits of other sirens in the same group
        /// as they were; the result is cast to UInt16 to match SirenMask.
        /// </summary>
        private void SetGroupEnabled(bool value, int group)
        {
            // With index 2, enabling ORs in 4 (1 becomes 5, 5 stays 5) and disabling ANDs with the
            // complement of 4 (5 becomes 1).
            if (value)
                (_model as Lun11ConfigurationProxy).Configuration.Groups[group].SirenMask |= (UInt16)(1 << m_Number);
            else
                (_model as Lun11ConfigurationProxy).Configuration.Groups[group].SirenMask &= (UInt16)~(1 << m_Number);
        }

        /// <summary>
        /// Two sirens are equal when their display numbers match, which is the same as matching
        /// indexes, whatever model each one wraps.
        /// </summary>
        public bool Equals(SirenViewModel other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return other.Number == Number;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type check, so an instance of a derived type is never equal to a
            // SirenViewModel through this overload.
            if (obj.GetType() != typeof (SirenViewModel)) return false;
            return Equals((SirenViewModel) obj);
        }

        public override int GetHashCode()
        {
            // Hashes on the index, which agrees with Equals comparing Number, since Number is
            // always the index plus one.
            return m_Number;
        }
    }
}
