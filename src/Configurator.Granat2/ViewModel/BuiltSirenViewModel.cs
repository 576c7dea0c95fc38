/*
 * Exposes each bit of the mainSirenGroup mask in the model's configuration as a boolean property,
 * Group1 through Group32, where GroupN is bit N-1. Each bit also gets the same bit read from a
 * second proxy, OriginalGroupN, and a flag, IsChangedGroupN, that compares the two. The getters go
 * through GetGroupValue and the setters through SetGroupValue, which read and change the field on
 * the live proxy in place, so no group state is cached in this class. OriginalGroupN reads the
 * proxy returned by GetOriginalLunConfigurationProxy using a literal mask. IsChangedGroupN
 * recomputes both sides on every read. A GroupN setter announces only IsChangedGroupN.
 */
using NorbeRex.Granat2.Model;

namespace NorbeRex.Granat2.ViewModel
{
    public class BuiltSirenViewModel: DecoratorViewModelBase
    {
        /// <summary>
        /// Casts the model with as, so it yields null when _model is not a
        /// Granat2ConfigurationProxy. Every group getter and setter dereferences it directly, so
        /// callers need _model to be of that type.
        /// </summary>
        private Granat2ConfigurationProxy ConfigProxy
        {
            get
            {
                return  _model as Granat2ConfigurationProxy;
            }   
        }
        /// <summary>
        /// Fetched from the model again on each access, with no caching. It is the baseline every
        /// OriginalGroupN reads. Like ConfigProxy, it yields null through as when the returned
        /// proxy is of another type.
        /// </summary>
        private Granat2ConfigurationProxy ConfigProxyOrig
        {
            get
            {
                return _model.GetOriginalLunConfigurationProxy() as Granat2ConfigurationProxy;
            }
        }

        /// <summary>
        /// Accepts the base proxy type, but the group properties only work when the instance is a
        /// Granat2ConfigurationProxy, as the casts above require.
        /// </summary>
        public BuiltSirenViewModel(BaseGranat2ConfigurationProxy model)
            : base(model)
        {
        }

        public byte Number { get; set; }

        /// <summary>
        /// Tests bit num of mainSirenGroup, counting from 0. For num 4 the mask is 1 &lt;&lt; 4 =
        /// 16, so a field value of 48 (binary 110000) gives true. The shift is done on an int, so
        /// num is taken modulo 32. For num 31 the int mask is negative, but it is widened when
        /// combined with the field, so a set bit 31 still gives a result above zero.
        /// </summary>
        private bool GetGroupValue(int num)
        {
            return ((ConfigProxy.Configuration.Common.mainSirenGroup & (1 << num)) > 0);
        }

        /// <summary>
        /// Sets or clears one bit of the live mask in place and leaves every other bit as it was.
        /// With mainSirenGroup 5 (binary 101), SetGroupValue(1, true) gives 7, and SetGroupValue(0,
        /// false) then gives 6. The shift count is taken modulo 32, so num 32 addresses bit 0. It
        /// raises no property notification itself.
        /// </summary>
        public void SetGroupValue( int num, bool value)
        {
            // Clearing uses the complement of the single-bit mask. For example, num 3 gives ~8,
            // which keeps every bit except bit 3.
            if(value)
                ConfigProxy.Configuration.Common.mainSirenGroup |= ((uint)1 << num);
            else
                ConfigProxy.Configuration.Common.mainSirenGroup &= ~((uint)1 << num);
        }

 #region Property

        #region group1
        /// <summary>
        /// Bound to bit 0 of the live mask. Every GroupN below follows the same pattern with bit
        /// N-1, so Group5 reads bit 4 with mask 16.
        /// </summary>
        public bool Group1
        {
            get
            {
                return GetGroupValue(0);
            }
            set
            {
                // The model is updated before the notification, so a listener that re-reads
                // IsChangedGroup1 sees the new bit.
                SetGroupValue(0, value);
                // Only IsChangedGroup1 is announced; no change notification for Group1 itself is
                // raised here.
                OnPropertyChanged("IsChangedGroup1");
            }
        }
        /// <summary>
        /// Reads bit 0 from the baseline proxy with the literal mask 1 = 1 &lt;&lt; 0, the same bit
        /// Group1 reads through GetGroupValue(0).
        /// </summary>
        public bool OriginalGroup1
        {
            get
            {
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 1) > 0;
            }
        }
        /// <summary>
        /// Recomputed from both proxies on each read. It is true when the live bit differs from the
        /// baseline bit, for example Group1 true against OriginalGroup1 false, and it turns false
        /// again once the bit is set back.
        /// </summary>
        public bool IsChangedGroup1
        {
            get
            {
                return (!Group1.Equals(OriginalGroup1));
            }
        }
        #endregion group1
        #region group2
        /// <summary>
        /// Bit 1 of the live mask. Setting it true on a field of 0 makes the field 2 and leaves
        /// every other group untouched.
        /// </summary>
        public bool Group2
        {
            get
            {
                return GetGroupValue(1);
            }
            set
            {
                SetGroupValue(1, value);
                OnPropertyChanged("IsChangedGroup2");
            }
        }
        public bool OriginalGroup2
        {
            get
            {
                // Mask 2 = 1 << 1, matching Group2.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 2) > 0;
            }
        }
        public bool IsChangedGroup2
        {
            get
            {
                return (!Group2.Equals(OriginalGroup2));
            }
        }
        #endregion group2
        #region group3
        /// <summary>
        /// Bit 2. With mainSirenGroup 6 (binary 110), Group2 and Group3 both read true while Group1
        /// reads false.
        /// </summary>
        public bool Group3
        {
            get
            {
                return GetGroupValue(2);
            }
            set
            {
                SetGroupValue(2, value);
                OnPropertyChanged("IsChangedGroup3");
            }
        }
        public bool OriginalGroup3
        {
            get
            {
                // Mask 4 = 1 << 2.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 4) > 0;
            }
        }
        public bool IsChangedGroup3
        {
            get
            {
                return (!Group3.Equals(OriginalGroup3));
            }
        }
        #endregion group3
        #region group4
        /// <summary>
        /// Bit 3, mask 8; clearing it from a field of 15 leaves 7.
        /// </summary>
        public bool Group4
        {
            get
            {
                return GetGroupValue(3);
            }
            set
            {
                SetGroupValue(3, value);
                OnPropertyChanged("IsChangedGroup4");
            }
        }
        public bool OriginalGroup4
        {
            get
            {
                 // The literal 8 must stay equal to 1 << 3, so that IsChangedGroup4 compares the
                 // same bit on both sides.
                 return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 8) > 0;
            }
        }
        public bool IsChangedGroup4
        {
            get
            {
                return (!Group4.Equals(OriginalGroup4));
            }
        }
        #endregion group4
        #region group5
        /// <summary>
        /// Bit 4 of the live mask.
        /// </summary>
        public bool Group5
        {
            get
            {
                return GetGroupValue(4);
            }
            set
            {
                SetGroupValue(4, value);
                OnPropertyChanged("IsChangedGroup5");
            }
        }
        public bool OriginalGroup5
        {
            get
            {
                // Mask 16 = 1 << 4.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 16) > 0;
            }
        }
        public bool IsChangedGroup5
        {
            get
            {
                // Turns true as soon as Group5 is toggled away from the baseline value, and back
                // to false when it is toggled again.
                return (!Group5.Equals(OriginalGroup5));
            }
        }
        #endregion group5
        #region group6
        /// <summary>
        /// Bit 5; a field value of 32 makes Group6 the only true group.
        /// </summary>
        public bool Group6
        {
            get
            {
                return GetGroupValue(5);
            }
            set
            {
                SetGroupValue(5, value);
                OnPropertyChanged("IsChangedGroup6");
            }
        }
        public bool OriginalGroup6
        {
            get
            {
                // Mask 32 = 1 << 5.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 32) > 0;
            }
        }
        public bool IsChangedGroup6
        {
            get
            {
                return (!Group6.Equals(OriginalGroup6));
            }
        }
        #endregion group6
        #region group7
        /// <summary>
        /// Bit 6, mask 64.
        /// </summary>
        public bool Group7
        {
            get
            {
                return GetGroupValue(6);
            }
            set
            {
                SetGroupValue(6, value);
                OnPropertyChanged("IsChangedGroup7");
            }
        }
        public bool OriginalGroup7
        {
            get
            {
                // Baseline bit 6, read with 64 = 1 << 6.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 64) > 0;
            }
        }
        public bool IsChangedGroup7
        {
            get
            {
                return (!Group7.Equals(OriginalGroup7));
            }
        }
        #endregion group7
        #region group8
        /// <summary>
        /// Bit 7. A field value of 255 sets Group1 through Group8 and nothing above them.
        /// </summary>
        public bool Group8
        {
            get
            {
                return GetGroupValue(7);
            }
            set
            {
                SetGroupValue(7, value);
                OnPropertyChanged("IsChangedGroup8");
            }
        }
        public bool OriginalGroup8
        {
            get
            {
                // Mask 128 = 1 << 7, the top bit of the lowest byte.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 128) > 0;
            }
        }
        public bool IsChangedGroup8
        {
            get
            {
                return (!Group8.Equals(OriginalGroup8));
            }
        }
        #endregion group8
        #region group9
        /// <summary>
        /// Bit 8, the lowest bit of the second byte; mask 256.
        /// </summary>
        public bool Group9
        {
            get
            {
                return GetGroupValue(8);
            }
            set
            {
                SetGroupValue(8, value);
                OnPropertyChanged("IsChangedGroup9");
            }
        }
        public bool OriginalGroup9
        {
            get
            {
                // Mask 256 = 1 << 8.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 256) > 0;
            }
        }
        public bool IsChangedGroup9
        {
            get
            {
                // Like every IsChanged flag, it has no setter. It is re-read by listeners only
                // after the Group9 setter's notification.
                return (!Group9.Equals(OriginalGroup9));
            }
        }
        #endregion group9
        #region group10
        /// <summary>
        /// Bit 9, mask 512.
        /// </summary>
        public bool Group10
        {
            get
            {
                return GetGroupValue(9);
            }
            set
            {
                SetGroupValue(9, value);
                OnPropertyChanged("IsChangedGroup10");
            }
        }
        public bool OriginalGroup10
        {
            get
            {
                // Mask 512 = 1 << 9.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 512) > 0;
            }
        }
        public bool IsChangedGroup10
        {
            get
            {
                return (!Group10.Equals(OriginalGroup10));
            }
        }
        #endregion group10
        #region group11
        /// <summary>
        /// Bit 10, mask 1024.
        /// </summary>
        public bool Group11
        {
            get
            {
                return GetGroupValue(10);
            }
            set
            {
                SetGroupValue(10, value);
                OnPropertyChanged("IsChangedGroup11");
            }
        }
        public bool OriginalGroup11
        {
            get
            {
                // Mask 1024 = 1 << 10.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 1024) > 0;
            }
        }
        public bool IsChangedGroup11
        {
            get
            {
                return (!Group11.Equals(OriginalGroup11));
            }
        }
        #endregion group11
        #region group12
        /// <summary>
        /// Bit 11. Group1 through Group12 together span field values 0 to 4095.
        /// </summary>
        public bool Group12
        {
            get
            {
                return GetGroupValue(11);
            }
            set
            {
                SetGroupValue(11, value);
                OnPropertyChanged("IsChangedGroup12");
            }
        }
        public bool OriginalGroup12
        {
            get
            {
                // Mask 2048 = 1 << 11.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 2048) > 0;
            }
        }
        public bool IsChangedGroup12
        {
            get
            {
                return (!Group12.Equals(OriginalGroup12));
            }
        }
        #endregion
        #region group13
        /// <summary>
        /// Bit 12, mask 4096.
        /// </summary>
        public bool Group13
        {
            get
            {
                return GetGroupValue(12);
            }
            set
            {
                SetGroupValue(12, value);
                OnPropertyChanged("IsChangedGroup13");
            }
        }
        public bool OriginalGroup13
        {
            get
            {
                // Mask 4096 = 1 << 12.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 4096) > 0;
            }
        }
        public bool IsChangedGroup13
        {
            get
            {
                return (!Group13.Equals(OriginalGroup13));
            }
        }
        #endregion
        #region group14
        /// <summary>
        /// Bit 13, mask 8192.
        /// </summary>
        public bool Group14
        {
            get
            {
                return GetGroupValue(13);
            }
            set
            {
                SetGroupValue(13, value);
                OnPropertyChanged("IsChangedGroup14");
            }
        }
        public bool OriginalGroup14
        {
            get
            {
                // Mask 8192 = 1 << 13.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 8192) > 0;
            }
        }
        public bool IsChangedGroup14
        {
            get
            {
                return (!Group14.Equals(OriginalGroup14));
            }
        }
        #endregion
        #region group15
        /// <summary>
        /// Bit 14, mask 16384.
        /// </summary>
        public bool Group15
        {
            get
            {
                return GetGroupValue(14);
            }
            set
            {
                SetGroupValue(14, value);
                OnPropertyChanged("IsChangedGroup15");
            }
        }
        public bool OriginalGroup15
        {
            get
            {
                // Mask 16384 = 1 << 14.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 16384) > 0;
            }
        }
        public bool IsChangedGroup15
        {
            get
            {
                return (!Group15.Equals(OriginalGroup15));
            }
        }
        #endregion
        #region group16
        /// <summary>
        /// Bit 15. A field value of 65535 sets Group1 through Group16.
        /// </summary>
        public bool Group16
        {
            get
            {
                return GetGroupValue(15);
            }
            set
            {
                SetGroupValue(15, value);
                OnPropertyChanged("IsChangedGroup16");
            }
        }
        public bool OriginalGroup16
        {
            get
            {
                // Mask 32768 = 1 << 15, the top bit of the lower 16 bits.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 32768) > 0;
            }
        }
        public bool IsChangedGroup16
        {
            get
            {
                return (!Group16.Equals(OriginalGroup16));
            }
        }
        #endregion
        #region group17
        /// <summary>
        /// Bit 16, the lowest bit of the upper half; mask 65536.
        /// </summary>
        public bool Group17
        {
            get
            {
                return GetGroupValue(16);
            }
            set
            {
                SetGroupValue(16, value);
                OnPropertyChanged("IsChangedGroup17");
            }
        }
        public bool OriginalGroup17
        {
            get
            {
                // Mask 65536 = 1 << 16.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 65536) > 0;
            }
        }
        public bool IsChangedGroup17
        {
            get
            {
                return (!Group17.Equals(OriginalGroup17));
            }
        }
        #endregion
        #region group18
        /// <summary>
        /// Bit 17, mask 131072.
        /// </summary>
        public bool Group18
        {
            get
            {
                return GetGroupValue(17);
            }
            set
            {
                SetGroupValue(17, value);
                OnPropertyChanged("IsChangedGroup18");
            }
        }
        public bool OriginalGroup18
        {
            get
            {
                // Mask 131072 = 1 << 17.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 131072) > 0;
            }
        }
        public bool IsChangedGroup18
        {
            get
            {
                return (!Group18.Equals(OriginalGroup18));
            }
        }
        #endregion
        #region group19
        /// <summary>
        /// Bit 18, mask 262144.
        /// </summary>
        public bool Group19
        {
            get
            {
                return GetGroupValue(18);
            }
            set
            {
                SetGroupValue(18, value);
                OnPropertyChanged("IsChangedGroup19");
            }
        }
        public bool OriginalGroup19
        {
            get
            {
                // Mask 262144 = 1 << 18.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 262144) > 0;
            }
        }
        public bool IsChangedGroup19
        {
            get
            {
                return (!Group19.Equals(OriginalGroup19));
            }
        }
        #endregion
        #region group20
        /// <summary>
        /// Bit 19, mask 524288.
        /// </summary>
        public bool Group20
        {
            get
            {
                return GetGroupValue(19);
            }
            set
            {
                SetGroupValue(19, value);
                OnPropertyChanged("IsChangedGroup20");
            }
        }
        public bool OriginalGroup20
        {
            get
            {
                // Mask 524288 = 1 << 19.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 524288) > 0;
            }
        }
        public bool IsChangedGroup20
        {
            get
            {
                return (!Group20.Equals(OriginalGroup20));
            }
        }
        #endregion
        #region group21
        /// <summary>
        /// Bit 20, mask 1048576 = 1 &lt;&lt; 20.
        /// </summary>
        public bool Group21
        {
            get
            {
                return GetGroupValue(20);
            }
            set
            {
                SetGroupValue(20, value);
                OnPropertyChanged("IsChangedGroup21");
            }
        }
        public bool OriginalGroup21
        {
            get
            {
                // Baseline bit 20, read with the same mask 1048576.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 1048576) > 0;
            }
        }
        public bool IsChangedGroup21
        {
            get
            {
                return (!Group21.Equals(OriginalGroup21));
            }
        }
        #endregion
        #region group22
        /// <summary>
        /// Bit 21, mask 2097152.
        /// </summary>
        public bool Group22
        {
            get
            {
                return GetGroupValue(21);
            }
            set
            {
                SetGroupValue(21, value);
                OnPropertyChanged("IsChangedGroup22");
            }
        }
        public bool OriginalGroup22
        {
            get
            {
                // Mask 2097152 = 1 << 21.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 2097152) > 0;
            }
        }
        public bool IsChangedGroup22
        {
            get
            {
                return (!Group22.Equals(OriginalGroup22));
            }
        }
        #endregion
        #region group23
        /// <summary>
        /// Bit 22, mask 4194304.
        /// </summary>
        public bool Group23
        {
            get
            {
                return GetGroupValue(22);
            }
            set
            {
                SetGroupValue(22, value);
                OnPropertyChanged("IsChangedGroup23");
            }
        }
        public bool OriginalGroup23
        {
            get
            {
                // Mask 4194304 = 1 << 22.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 4194304) > 0;
            }
        }
        public bool IsChangedGroup23
        {
            get
            {
                return (!Group23.Equals(OriginalGroup23));
            }
        }
        #endregion
        #region group24
        /// <summary>
        /// Bit 23, the top bit of the third byte; mask 8388608.
        /// </summary>
        public bool Group24
        {
            get
            {
                return GetGroupValue(23);
            }
            set
            {
                SetGroupValue(23, value);
                OnPropertyChanged("IsChangedGroup24");
            }
        }
        public bool OriginalGroup24
        {
            get
            {
                // Mask 8388608 = 1 << 23.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 8388608) > 0;
            }
        }
        public bool IsChangedGroup24
        {
            get
            {
                return (!Group24.Equals(OriginalGroup24));
            }
        }
        #endregion
        #region group25
        /// <summary>
        /// Bit 24, mask 16777216.
        /// </summary>
        public bool Group25
        {
            get
            {
                return GetGroupValue(24);
            }
            set
            {
                SetGroupValue(24, value);
                OnPropertyChanged("IsChangedGroup25");
            }
        }
        public bool OriginalGroup25
        {
            get
            {
                // Mask 16777216 = 1 << 24.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 16777216) > 0;
            }
        }
        public bool IsChangedGroup25
        {
            get
            {
                return (!Group25.Equals(OriginalGroup25));
            }
        }
        #endregion
        #region group26
        /// <summary>
        /// Bit 25, mask 33554432.
        /// </summary>
        public bool Group26
        {
            get
            {
                return GetGroupValue(25);
            }
            set
            {
                SetGroupValue(25, value);
                OnPropertyChanged("IsChangedGroup26");
            }
        }
        public bool OriginalGroup26
        {
            get
            {
                // Mask 33554432 = 1 << 25.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 33554432) > 0;
            }
        }
        public bool IsChangedGroup26
        {
            get
            {
                return (!Group26.Equals(OriginalGroup26));
            }
        }
        #endregion
        #region group27
        /// <summary>
        /// Bit 26, mask 67108864.
        /// </summary>
        public bool Group27
        {
            get
            {
                return GetGroupValue(26);
            }
            set
            {
                SetGroupValue(26, value);
                OnPropertyChanged("IsChangedGroup27");
            }
        }
        public bool OriginalGroup27
        {
            get
            {
                // Mask 67108864 = 1 << 26.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 67108864) > 0;
            }
        }
        public bool IsChangedGroup27
        {
            get
            {
                return (!Group27.Equals(OriginalGroup27));
            }
        }
        #endregion
        #region group28
        /// <summary>
        /// Bit 27, mask 134217728.
        /// </summary>
        public bool Group28
        {
            get
            {
                return GetGroupValue(27);
            }
            set
            {
                SetGroupValue(27, value);
                OnPropertyChanged("IsChangedGroup28");
            }
        }
        public bool OriginalGroup28
        {
            get
            {
                // Mask 134217728 = 1 << 27.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 134217728) > 0;
            }
        }
        public bool IsChangedGroup28
        {
            get
            {
                return (!Group28.Equals(OriginalGroup28));
            }
        }
        #endregion
        #region group29
        /// <summary>
        /// Bit 28, mask 268435456.
        /// </summary>
        public bool Group29
        {
            get
            {
                return GetGroupValue(28);
            }
            set
            {
                SetGroupValue(28, value);
                OnPropertyChanged("IsChangedGroup29");
            }
        }
        public bool OriginalGroup29
        {
            get
            {
                // Mask 268435456 = 1 << 28.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 268435456) > 0;
            }
        }
        public bool IsChangedGroup29
        {
            get
            {
                return (!Group29.Equals(OriginalGroup29));
            }
        }
        #endregion
        #region group30
        /// <summary>
        /// Bit 29, mask 536870912.
        /// </summary>
        public bool Group30
        {
            get
            {
                return GetGroupValue(29);
            }
            set
            {
                SetGroupValue(29, value);
                OnPropertyChanged("IsChangedGroup30");
            }
        }
        public bool OriginalGroup30
        {
            get
            {
                // Mask 536870912 = 1 << 29.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 536870912) > 0;
            }
        }
        public bool IsChangedGroup30
        {
            get
            {
                return (!Group30.Equals(OriginalGroup30));
            }
        }
        #endregion
        #region group31
        /// <summary>
        /// Bit 30, mask 1073741824. This is the highest bit whose int mask, 1 &lt;&lt; 30, is still
        /// positive.
        /// </summary>
        public bool Group31
        {
            get
            {
                return GetGroupValue(30);
            }
            set
            {
                SetGroupValue(30, value);
                OnPropertyChanged("IsChangedGroup31");
            }
        }
        public bool OriginalGroup31
        {
            get
            {
                // Mask 1073741824 = 1 << 30.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 1073741824) > 0;
            }
        }
        public bool IsChangedGroup31
        {
            get
            {
                return (!Group31.Equals(OriginalGroup31));
            }
        }
        #endregion
        #region group32
        /// <summary>
        /// Bit 31. GetGroupValue(31) shifts 1 into the int sign bit, while SetGroupValue(31, ...)
        /// uses (uint)1 &lt;&lt; 31 = 2147483648, so the same bit is set or cleared.
        /// </summary>
        public bool Group32
        {
            get
            {
                return GetGroupValue(31);
            }
            set
            {
                SetGroupValue(31, value);
                OnPropertyChanged("IsChangedGroup32");
            }
        }
        public bool OriginalGroup32
        {
            get
            {
                // 0xFFFFFFFF80000000 is 1 << 31 sign-extended to 64 bits, the same mask
                // GetGroupValue(31) applies after widening. It covers bit 31 and every bit above
                // it, so the result is true when bit 31 or any higher bit of the baseline field is
                // set.
                return (ConfigProxyOrig.Configuration.Common.mainSirenGroup & 0xFFFFFFFF80000000) > 0;
            }
        }
        public bool IsChangedGroup32
        {
            get
            {
                // Compares through the bit-31 masks of the two properties above, so a change made
                // through the Group32 setter shows here.
                return (!Group32.Equals(OriginalGroup32));
            }
        }
        #endregion
#endregion
    }

}
