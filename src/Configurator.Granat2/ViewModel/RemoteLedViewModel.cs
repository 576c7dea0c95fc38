/*
 * Exposes each of the 32 bits of the common extLedGroupsMask as a bindable boolean, one per group
 * numbered 1 to 32. GroupN reads and writes bit N-1 of the working configuration through
 * GetGroupValue and SetGroupValue. OriginalGroupN reads the same bit from the proxy that holds the
 * original values, and IsChangedGroupN compares the two. Each setter writes the bit and then
 * raises a change notification for the matching IsChangedGroupN, so the view can mark edited
 * groups. Both proxies are reached by casting the shared _model from the base class.
 */
using NorbeRex.Granat2.Model;

namespace NorbeRex.Granat2.ViewModel
{
    #region Внешняя св-дио
    /// <summary>
    /// View model for one external LED whose group membership lives in the common mask. The
    /// constructor only hands the proxy to the base, so the model must really be a
    /// Granat2ConfigurationProxy; otherwise the as-cast yields null and every group accessor
    /// dereferences it.
    /// </summary>
    public class RemoteLedViewModel : DecoratorViewModelBase
    {
        // Прокси доступа к конфигурации прибора 
        private Granat2ConfigurationProxy ConfigProxy => _model as Granat2ConfigurationProxy;

        // Прокси доступа к конфигурации прибора 
        // с оригинальными значениями параметров
        private Granat2ConfigurationProxy ConfigProxyOrig =>
            _model.GetOriginalLunConfigurationProxy() as Granat2ConfigurationProxy;


        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="model"> - прокси</param>
        public RemoteLedViewModel(BaseGranat2ConfigurationProxy model)
            : base(model) { }

        public byte Number { get; set; }

        /// <summary>
        /// Tests bit num by shifting 1 left num places and masking. For num 4 the mask is 1
        /// &lt;&lt; 4 = 0x10, so a stored mask of 0x13 gives 0x13 &amp; 0x10 = 0x10, which is
        /// greater than zero, so the result is true. Valid num runs from 0 to 31; C# keeps only the
        /// low five bits of an int shift count, so a larger num would wrap to a lower bit.
        /// </summary>
        private bool GetGroupValue(int num) => (ConfigProxy.Configuration.Common.extLedGroupsMask & (1 << num)) > 0;
        /// <summary>
        /// Changes only bit num and leaves every other group bit as it was. It raises no property
        /// notification itself, so callers announce what they need.
        /// </summary>
        public void SetGroupValue(int num, bool value)
        {
            if (value)
            {
                // OR sets the bit: with mask 0x01 and num 2, 0x01 | 0x04 gives 0x05.
                ConfigProxy.Configuration.Common.extLedGroupsMask |= (uint)(1 << num);
            }
            else
            {
                // AND with the complement clears the bit: with mask 0x05 and num 2, ~0x04 is
                // 0xFFFFFFFB, and 0x05 & 0xFFFFFFFB gives 0x01. Casting to uint before ~ makes the
                // complement a 32-bit unsigned value.
                ConfigProxy.Configuration.Common.extLedGroupsMask &= ~(uint)(1 << num);
            }
        }

        /// <summary>
        /// Group numbers are one-based and bit indexes zero-based, so GroupN maps to bit N-1 in
        /// both its getter and its setter.
        /// </summary>
        public bool Group1
        {
            get { return GetGroupValue(0); }
            // Only IsChangedGroup1 is announced, not Group1 itself, because the changed flag is
            // derived from the bit just written and would otherwise stay stale in the view.
            set { SetGroupValue(0, value); OnPropertyChanged("IsChangedGroup1"); }
        }
        /// <summary>
        /// Reads bit 0 with the literal mask 0x00000001 instead of calling GetGroupValue, because
        /// GetGroupValue only reads the working proxy. The original-values proxy is fetched again
        /// on every read.
        /// </summary>
        public bool OriginalGroup1 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00000001) > 0;
        /// <summary>
        /// True when the working bit differs from the original, for example after Group1 is set to
        /// true while the original mask has bit 0 clear.
        /// </summary>
        public bool IsChangedGroup1 => (!Group1.Equals(OriginalGroup1));

        public bool Group2
        {
            get { return GetGroupValue(1); }
            set { SetGroupValue(1, value); OnPropertyChanged("IsChangedGroup2"); }
        }
        /// <summary>
        /// Each OriginalGroupN literal equals 1 &lt;&lt; (N-1); here 0x00000002 is bit 1, the same
        /// bit Group2 reads with GetGroupValue(1).
        /// </summary>
        public bool OriginalGroup2 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00000002) > 0;
        public bool IsChangedGroup2 => (!Group2.Equals(OriginalGroup2));

        public bool Group3
        {
            get { return GetGroupValue(2); }
            set { SetGroupValue(2, value); OnPropertyChanged("IsChangedGroup3"); }
        }
        public bool OriginalGroup3 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00000004) > 0;
        public bool IsChangedGroup3 => (!Group3.Equals(OriginalGroup3));

        public bool Group4
        {
            get { return GetGroupValue(3); }
            set { SetGroupValue(3, value); OnPropertyChanged("IsChangedGroup4"); }
        }
        public bool OriginalGroup4 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00000008) > 0;
        public bool IsChangedGroup4 => (!Group4.Equals(OriginalGroup4));

        public bool Group5
        {
            get { return GetGroupValue(4); }
            set { SetGroupValue(4, value); OnPropertyChanged("IsChangedGroup5"); }
        }
        /// <summary>
        /// 0x00000010 is 16, that is 1 &lt;&lt; 4, the bit Group5 reads with GetGroupValue(4).
        /// </summary>
        public bool OriginalGroup5 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00000010) > 0;
        public bool IsChangedGroup5 => (!Group5.Equals(OriginalGroup5));

        public bool Group6
        {
            get { return GetGroupValue(5); }
            set { SetGroupValue(5, value); OnPropertyChanged("IsChangedGroup6"); }
        }
        public bool OriginalGroup6 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00000020) > 0;
        public bool IsChangedGroup6 => (!Group6.Equals(OriginalGroup6));

        public bool Group7
        {
            get { return GetGroupValue(6); }
            set { SetGroupValue(6, value); OnPropertyChanged("IsChangedGroup7"); }
        }
        public bool OriginalGroup7 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00000040) > 0;
        public bool IsChangedGroup7 => (!Group7.Equals(OriginalGroup7));

        public bool Group8
        {
            get { return GetGroupValue(7); }
            set { SetGroupValue(7, value); OnPropertyChanged("IsChangedGroup8"); }
        }
        public bool OriginalGroup8 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00000080) > 0;
        public bool IsChangedGroup8 => (!Group8.Equals(OriginalGroup8));

        public bool Group9
        {
            get { return GetGroupValue(8); }
            set { SetGroupValue(8, value); OnPropertyChanged("IsChangedGroup9"); }
        }
        public bool OriginalGroup9 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00000100) > 0;
        public bool IsChangedGroup9 => (!Group9.Equals(OriginalGroup9));

        public bool Group10
        {
            get { return GetGroupValue(9); }
            set { SetGroupValue(9, value); OnPropertyChanged("IsChangedGroup10"); }
        }
        /// <summary>
        /// 0x00000200 is 512 = 1 &lt;&lt; 9, the bit behind Group10.
        /// </summary>
        public bool OriginalGroup10 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00000200) > 0;
        public bool IsChangedGroup10 => (!Group10.Equals(OriginalGroup10));

        public bool Group11
        {
            get { return GetGroupValue(10); }
            set { SetGroupValue(10, value); OnPropertyChanged("IsChangedGroup11"); }
        }
        public bool OriginalGroup11 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00000400) > 0;
        public bool IsChangedGroup11 => (!Group11.Equals(OriginalGroup11));

        public bool Group12
        {
            get { return GetGroupValue(11); }
            set { SetGroupValue(11, value); OnPropertyChanged("IsChangedGroup12"); }
        }
        public bool OriginalGroup12 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00000800) > 0;
        public bool IsChangedGroup12 => (!Group12.Equals(OriginalGroup12));

        public bool Group13
        {
            get { return GetGroupValue(12); }
            set { SetGroupValue(12, value); OnPropertyChanged("IsChangedGroup13"); }
        }
        public bool OriginalGroup13 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00001000) > 0;
        public bool IsChangedGroup13 => (!Group13.Equals(OriginalGroup13));

        public bool Group14
        {
            get { return GetGroupValue(13); }
            set { SetGroupValue(13, value); OnPropertyChanged("IsChangedGroup14"); }
        }
        public bool OriginalGroup14 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00002000) > 0;
        public bool IsChangedGroup14 => (!Group14.Equals(OriginalGroup14));

        public bool Group15
        {
            get { return GetGroupValue(14); }
            set { SetGroupValue(14, value); OnPropertyChanged("IsChangedGroup15"); }
        }
        public bool OriginalGroup15 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00004000) > 0;
        public bool IsChangedGroup15 => (!Group15.Equals(OriginalGroup15));

        public bool Group16
        {
            get { return GetGroupValue(15); }
            set { SetGroupValue(15, value); OnPropertyChanged("IsChangedGroup16"); }
        }
        /// <summary>
        /// 0x00008000 is bit 15, the top bit of the low 16-bit half; Group17 onward use the upper
        /// half of the mask.
        /// </summary>
        public bool OriginalGroup16 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00008000) > 0;
        public bool IsChangedGroup16 => (!Group16.Equals(OriginalGroup16));

        public bool Group17
        {
            get { return GetGroupValue(16); }
            set { SetGroupValue(16, value); OnPropertyChanged("IsChangedGroup17"); }
        }
        public bool OriginalGroup17 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00010000) > 0;
        public bool IsChangedGroup17 => (!Group17.Equals(OriginalGroup17));

        public bool Group18
        {
            get { return GetGroupValue(17); }
            set { SetGroupValue(17, value); OnPropertyChanged("IsChangedGroup18"); }
        }
        public bool OriginalGroup18 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00020000) > 0;
        public bool IsChangedGroup18 => (!Group18.Equals(OriginalGroup18));

        public bool Group19
        {
            get { return GetGroupValue(18); }
            set { SetGroupValue(18, value); OnPropertyChanged("IsChangedGroup19"); }
        }
        public bool OriginalGroup19 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00040000) > 0;
        public bool IsChangedGroup19 => (!Group19.Equals(OriginalGroup19));

        public bool Group20
        {
            get { return GetGroupValue(19); }
            set { SetGroupValue(19, value); OnPropertyChanged("IsChangedGroup20"); }
        }
        public bool OriginalGroup20 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00080000) > 0;
        public bool IsChangedGroup20 => (!Group20.Equals(OriginalGroup20));

        public bool Group21
        {
            get { return GetGroupValue(20); }
            set { SetGroupValue(20, value); OnPropertyChanged("IsChangedGroup21"); }
        }
        public bool OriginalGroup21 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00100000) > 0;
        public bool IsChangedGroup21 => (!Group21.Equals(OriginalGroup21));

        public bool Group22
        {
            get { return GetGroupValue(21); }
            set { SetGroupValue(21, value); OnPropertyChanged("IsChangedGroup22"); }
        }
        public bool OriginalGroup22 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00200000) > 0;
        public bool IsChangedGroup22 => (!Group22.Equals(OriginalGroup22));

        public bool Group23
        {
            get { return GetGroupValue(22); }
            set { SetGroupValue(22, value); OnPropertyChanged("IsChangedGroup23"); }
        }
        public bool OriginalGroup23 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00400000) > 0;
        public bool IsChangedGroup23 => (!Group23.Equals(OriginalGroup23));

        public bool Group24
        {
            get { return GetGroupValue(23); }
            set { SetGroupValue(23, value); OnPropertyChanged("IsChangedGroup24"); }
        }
        public bool OriginalGroup24 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x00800000) > 0;
        public bool IsChangedGroup24 => (!Group24.Equals(OriginalGroup24));

        public bool Group25
        {
            get { return GetGroupValue(24); }
            set { SetGroupValue(24, value); OnPropertyChanged("IsChangedGroup25"); }
        }
        /// <summary>
        /// 0x01000000 is 1 &lt;&lt; 24, the lowest bit of the top byte of the mask.
        /// </summary>
        public bool OriginalGroup25 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x01000000) > 0;
        public bool IsChangedGroup25 => (!Group25.Equals(OriginalGroup25));

        public bool Group26
        {
            get { return GetGroupValue(25); }
            set { SetGroupValue(25, value); OnPropertyChanged("IsChangedGroup26"); }
        }
        public bool OriginalGroup26 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x02000000) > 0;
        public bool IsChangedGroup26 => (!Group26.Equals(OriginalGroup26));

        public bool Group27
        {
            get { return GetGroupValue(26); }
            set { SetGroupValue(26, value); OnPropertyChanged("IsChangedGroup27"); }
        }
        public bool OriginalGroup27 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x04000000) > 0;
        public bool IsChangedGroup27 => (!Group27.Equals(OriginalGroup27));

        public bool Group28
        {
            get { return GetGroupValue(27); }
            set { SetGroupValue(27, value); OnPropertyChanged("IsChangedGroup28"); }
        }
        public bool OriginalGroup28 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x08000000) > 0;
        public bool IsChangedGroup28 => (!Group28.Equals(OriginalGroup28));

        public bool Group29
        {
            get { return GetGroupValue(28); }
            set { SetGroupValue(28, value); OnPropertyChanged("IsChangedGroup29"); }
        }
        public bool OriginalGroup29 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x10000000) > 0;
        public bool IsChangedGroup29 => (!Group29.Equals(OriginalGroup29));

        public bool Group30
        {
            get { return GetGroupValue(29); }
            set { SetGroupValue(29, value); OnPropertyChanged("IsChangedGroup30"); }
        }
        public bool OriginalGroup30 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x20000000) > 0;
        public bool IsChangedGroup30 => (!Group30.Equals(OriginalGroup30));

        public bool Group31
        {
            get { return GetGroupValue(30); }
            set { SetGroupValue(30, value); OnPropertyChanged("IsChangedGroup31"); }
        }
        public bool OriginalGroup31 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0x40000000) > 0;
        public bool IsChangedGroup31 => (!Group31.Equals(OriginalGroup31));

        public bool Group32
        {
            // Bit 31 is the highest group bit; 1 << 31 evaluates to the int sign bit, -2147483648,
            // whose low 32 bits are 0x80000000.
            get { return GetGroupValue(31); }
            // SetGroupValue casts 1 << 31 to uint, giving 0x80000000, so setting Group32 touches
            // only the top bit of the mask.
            set { SetGroupValue(31, value); OnPropertyChanged("IsChangedGroup32"); }
        }
        public bool OriginalGroup32 => (ConfigProxyOrig.Configuration.Common.extLedGroupsMask & 0xFFFFFFFF80000000) > 0;
        /// <summary>
        /// Compares Group32 with its original bit in the same way as every other IsChangedGroupN.
        /// </summary>
        public bool IsChangedGroup32 => (!Group32.Equals(OriginalGroup32));
    }
    #endregion
}
