/*
 * Lets the user edit the fire-detection part of a working device configuration and shows, for each
 * setting, whether it differs from the original configuration. Setters write straight into the
 * working configuration reached through _model. Each then raises an "IsChanged..." notification,
 * whose getter compares the working value with the same field in the proxy returned by
 * GetOriginalLunConfigurationProxy. The fire mode has no field of its own: it is derived from bit
 * 0 of FireSettings, TwoSensorsInWireFire and DetectFire2, and writing it sets all three together.
 * The constructor fills the mode-name dictionary before anything reads FireMode and calls
 * CloneFire on the model.
 */
using NorbeRex.Lun11Mod3.Model;
using System.Collections.Generic;
using NorbeRex.Lun11Mod5.Model.Enums;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;
using Languages;

namespace NorbeRex.Lun11Mod3.ViewModel
{
    public class FireViewModel : Lun11M3ViewModelBase
    {

        /// <summary>
        /// Maps each FireWorkMode to its localized display text. FireMode exposes only the text, so
        /// this same dictionary also converts a chosen text back to its mode.
        /// </summary>
        private Dictionary<FireWorkMode, string> FireModeDictionary;


        /// <summary>
        /// The working configuration. The cast yields null if _model is another proxy type, and the
        /// members below expect a non-null result.
        /// </summary>
        private Lun11M3ConfigurationProxy ConfigProxy
        {
            get
            {
                return _model as Lun11M3ConfigurationProxy;
            }
        }

        /// <summary>
        /// The original configuration, fetched again on every access. It is the baseline that the
        /// Original... and IsChanged... properties compare against.
        /// </summary>
        private Lun11M3ConfigurationProxy ConfigProxyOrig
        {
            get
            {
                return (_model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy);
            }
        }


        #region Time

        public byte WaitTimeout
        {
            get
            {
                return ConfigProxy.Configuration.FireConfig.WaitTimeout;
            }
            set
            {
                ConfigProxy.Configuration.FireConfig.WaitTimeout = value;
                // Notifies the changed flag rather than WaitTimeout itself, so bindings re-run the
                // comparison with OriginalWaitTimeout.
                OnPropertyChanged("IsChangedWaitTimeout");
            }
        }

        public byte ResetTimeout
        {
            get
            {
                return ConfigProxy.Configuration.FireConfig.ResetTimeout;
            }
            set
            {
                ConfigProxy.Configuration.FireConfig.ResetTimeout = value;
                OnPropertyChanged("IsChangedResetTimeout");
            }
        }

        public byte WaitForSecondAlarmTimeout
        {
            get
            {
                return ConfigProxy.Configuration.FireConfig.WaitForSecondAlarmTimeout;
            }
            set
            {
                ConfigProxy.Configuration.FireConfig.WaitForSecondAlarmTimeout = value;
                OnPropertyChanged("IsChangedWaitForSecondAlarmTimeout");
            }
        }

        public bool DoubleAlarm
        {
            get
            {
                // Double alarm is bit 0 of FireSettings, tested through HasFlag(1). The setter
                // below keeps the other bits of the byte.
                return ConfigProxy.Configuration.FireConfig.FireSettings.HasFlag(1);
            }
            set
            {
                // Setting ORs in bit 0, and clearing ANDs with 254 (binary 11111110). For example,
                // FireSettings 0x03 becomes 0x02 and 0x01 becomes 0x00.
                if (value)
                    ConfigProxy.Configuration.FireConfig.FireSettings |= 1;
                else
                    ConfigProxy.Configuration.FireConfig.FireSettings &= 254;
                OnPropertyChanged("IsChangedDoubleAlarm");
            }
        }

        public byte OriginalWaitTimeout
        {
            get
            {
                return ConfigProxyOrig.Configuration.FireConfig.WaitTimeout;
            }
        }

        public byte OriginalResetTimeout
        {
            get
            {
                return ConfigProxyOrig.Configuration.FireConfig.ResetTimeout;
            }
        }

        public byte OriginalWaitForSecondAlarmTimeout
        {
            get
            {
                return ConfigProxyOrig.Configuration.FireConfig.WaitForSecondAlarmTimeout;
            }
        }

        public bool IsChangedResetTimeout
        {
            get
            {
                return !(ResetTimeout.Equals(OriginalResetTimeout));
            }
        }

        public bool IsChangedWaitTimeout
        {
            get
            {
                return !(WaitTimeout.Equals(OriginalWaitTimeout));
            }
        }

        public bool IsChangedWaitForSecondAlarmTimeout
        {
            get
            {
                return !(WaitForSecondAlarmTimeout.Equals(OriginalWaitForSecondAlarmTimeout));
            }
        }

        public bool OriginalDoubleAlarm
        {
            get
            {
                return ConfigProxyOrig.Configuration.FireConfig.FireSettings.HasFlag(1);
            }
        }

        public bool IsChangedDoubleAlarm
        {
            get
            {
                return !(DoubleAlarm.Equals(OriginalDoubleAlarm));
            }
        }

        #endregion

        public List<string> FireModeList { get; set; }

        public FireViewModel(BaseLun11M3ConfigurationProxy model) : base(model)
        {
            // The three entries cover every mode the FireMode getters can compute, so their
            // TryGetValue lookups always find a text.
            FireModeDictionary = new Dictionary<FireWorkMode, string>()
            {

                {
                    FireWorkMode.FirstAlarm, Language.FireFirstAlarm
                },
                {
                    FireWorkMode.SecondAlarm, Language.FireSecondAlarm
                },
                {
                    FireWorkMode.TwoOrMore, Language.FireTwoOrMore
                }
            };
            // A copy of the display texts taken once; later changes to the dictionary are not
            // reflected in it.
            FireModeList = new List<string>(FireModeDictionary.Values);
            _model.CloneFire();
        }

        public bool DetectFire2
        {
            get
            {
                // A stored 255 is rewritten to 0 on read, so this getter changes the working
                // configuration. Any value other than 1 reads as false.
                if (ConfigProxy.Configuration.DetectFire2 == 255)
                    ConfigProxy.Configuration.DetectFire2 = 0;
                return ConfigProxy.Configuration.DetectFire2 == 1;
            }
            set
            {
                ConfigProxy.Configuration.DetectFire2 = (byte)(value ? 1 : 0);
                OnPropertyChanged("IsChangedDetectFire2");
            }
        }

        public bool IsChangedDetectFire2
        {
            get
            {
                return !(DetectFire2.Equals(OriginalDetectFire2));
            }
        }

        public bool OriginalDetectFire2
        {
            get
            {
                // Only the value 1 counts as set, so an original 255 compares equal to a working
                // 0.
                return ConfigProxyOrig.Configuration.DetectFire2 == 1;
            }
        }


        public string FireMode
        {
            get
            {
                // Returned when the proxy or the dictionary is not available.
                string result = Language.FireFirstAlarm;
                if (ConfigProxy != null && FireModeDictionary != null)
                {
                    FireWorkMode fireMode = FireWorkMode.FirstAlarm;
                    byte twoSensorsInWireFire = ConfigProxy.Configuration.TwoSensorsInWireFire;
                    byte detectFire2 = ConfigProxy.Configuration.DetectFire2;
                    // With none of the three inputs set, the mode is FirstAlarm. Otherwise bit 0
                    // of FireSettings takes priority and gives SecondAlarm, and only when that bit
                    // is clear does TwoSensorsInWireFire == 1 or DetectFire2 == 1 give TwoOrMore.
                    // Example: FireSettings 0x01 with TwoSensorsInWireFire 1 gives SecondAlarm,
                    // while FireSettings 0x00 with DetectFire2 1 gives TwoOrMore.
                    if (!DoubleAlarm && twoSensorsInWireFire != 1 && detectFire2 != 1)
                        fireMode = FireWorkMode.FirstAlarm;
                    else
                        if (DoubleAlarm)
                            fireMode = FireWorkMode.SecondAlarm;
                        else
                            fireMode = FireWorkMode.TwoOrMore;
                    FireModeDictionary.TryGetValue(fireMode, out result);
                }

                return result;
            }
            set
            {
                // Turns the chosen display text back into its mode via KeyByValue on the
                // dictionary.
                FireWorkMode workMode = FireModeDictionary.KeyByValue(value);
                // Each mode writes a combination that the getter maps back to the same mode.
                // FirstAlarm clears all three inputs. SecondAlarm sets bit 0 and clears
                // TwoSensorsInWireFire, leaving DetectFire2 as it was. TwoOrMore clears bit 0 and
                // sets both bytes to 1. Assigning DoubleAlarm goes through its setter, which also
                // raises IsChangedDoubleAlarm.
                if (workMode == FireWorkMode.FirstAlarm)
                {
                    DoubleAlarm = false;
                    ConfigProxy.Configuration.DetectFire2 = 0;
                    ConfigProxy.Configuration.TwoSensorsInWireFire = 0;
                }
                else
                    if (workMode == FireWorkMode.SecondAlarm)
                    {
                        DoubleAlarm = true;
                        ConfigProxy.Configuration.TwoSensorsInWireFire = 0;
                    }
                    else
                    {
                        DoubleAlarm = false;
                        ConfigProxy.Configuration.DetectFire2 = 1;
                        ConfigProxy.Configuration.TwoSensorsInWireFire = 1;
                    }

                // DetectFire2 was written directly to the configuration rather than through its
                // setter, so its notification is raised here explicitly.
                OnPropertyChanged("DetectFire2");
                OnPropertyChanged("IsChangedFireMode");

                RaiseUpdated();
            }
        }

        public bool IsChangedFireMode
        {
            get
            {
                // Compares display texts, so both sides must come from the same dictionary.
                return !(FireMode.Equals(OriginalFireMode));
            }
        }

        public string OriginalFireMode
        {
            get
            {
                // Applies the same derivation as the FireMode getter to the original
                // configuration, giving the baseline text for IsChangedFireMode.
                Lun11M3ConfigurationProxy configProxy =
                  (_model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy);
                string result = Language.FireFirstAlarm;
                if (configProxy != null && FireModeDictionary != null)
                {
                    FireWorkMode fireMode = FireWorkMode.FirstAlarm;
                    bool doubleAlarm = ConfigProxyOrig.Configuration.FireConfig.FireSettings.HasFlag(1);
                    byte twoSensorsInWireFire = configProxy.Configuration.TwoSensorsInWireFire;
                    byte detectFire2 = configProxy.Configuration.DetectFire2;
                    if (!doubleAlarm && twoSensorsInWireFire != 1 && detectFire2 != 1)
                        fireMode = FireWorkMode.FirstAlarm;
                    else
                        if (doubleAlarm)
                            fireMode = FireWorkMode.SecondAlarm;
                        else
                            fireMode = FireWorkMode.TwoOrMore;
                    FireModeDictionary.TryGetValue(fireMode, out result);
                }

                return result;
            }
        }
    }
}
