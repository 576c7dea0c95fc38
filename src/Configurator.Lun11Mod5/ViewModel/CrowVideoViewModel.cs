/*
 * Exposes one camera slot's settings from the configuration as bindable properties, each paired
 * with an Original value read from the original configuration and an IsChanged flag that compares
 * the two. Most camera options live in one packed UInt32, CameraSettings. Every setter reads that
 * word, replaces one field through CameraEventSettingsHelper.setBitfield and writes the whole word
 * back, so a setter changes only its own field. Dropdown properties turn stored enum values into
 * localized labels through the static dictionaries and turn labels back into enum values through
 * KeyByValue. All accessors index CrowVideoConfig by _number, so it must be set before any
 * property is touched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeRex.Lun11Mod5.Helpers;
using NorbeRex.Lun11Mod5.Model;
using NorbeRex.Lun11Mod5.Model.Enums;
using NorbeRex.SharedResources.Extensions;
using Languages;

namespace NorbeRex.Lun11Mod5.ViewModel
{
    /// <summary>
    /// View model for the camera slot at index _number; the same proxy may be shared by several
    /// instances, one per slot.
    /// </summary>
    public class CrowVideoViewModel : SimBaseViewModel
    {
        /// <summary>
        /// Maps each stored resolution code to its on-screen label. The getter reads it forward and
        /// the setter reads it backward, so every label must be unique for the reverse lookup to
        /// find the right key.
        /// </summary>
        public static readonly Dictionary<CrowResolutionEnum, string> ResolutionTypes = new Dictionary<CrowResolutionEnum, string>
        {
            {CrowResolutionEnum.r_320X240,Language.Resolution320x240 },
            {CrowResolutionEnum.r_640X480,Language.Resolution640x480 }
        };
        /// <summary>
        /// Maps picture-count codes to labels, for the 3-bit field at offset 8 of CameraSettings.
        /// </summary>
        public static readonly Dictionary<CrowPicturesCountEnum, string> PicturesCount = new Dictionary<CrowPicturesCountEnum, string>
        {
            {CrowPicturesCountEnum.OneShoot,Language.OneShoot },
            {CrowPicturesCountEnum.TwoShoot,Language.TwoShoot },
            {CrowPicturesCountEnum.ThreeShoot,Language.ThreeShoot },
            {CrowPicturesCountEnum.FourShoot,Language.FourShoot },
            {CrowPicturesCountEnum.FiveShoot,Language.FiveShoot }
        };
        /// <summary>
        /// Maps picture-rate codes to labels, for the 3-bit field at offset 18 of CameraSettings.
        /// </summary>
        public static readonly Dictionary<CrowPicturesRateEnum, string> PicturesRates = new Dictionary<CrowPicturesRateEnum, string>
        {
            {CrowPicturesRateEnum.Rate0_3,Language.Rate0_3 },
            {CrowPicturesRateEnum.Rate0_5,Language.Rate0_5 },
            {CrowPicturesRateEnum.Rate1,Language.Rate1 },
            {CrowPicturesRateEnum.Rate1_4,Language.Rate1_4 },
            {CrowPicturesRateEnum.Rate2,Language.Rate2 },
            {CrowPicturesRateEnum.Rate5,Language.Rate5 }
        };
        /// <summary>
        /// Maps quality codes to labels, for the 3-bit field at offset 29, which fills the top
        /// three bits of the 32-bit word.
        /// </summary>
        public static readonly Dictionary<CrowPicturesQuality, string> PicturesQuality = new Dictionary<CrowPicturesQuality, string>
        {
            {CrowPicturesQuality.TwentyPercent,Language.TwentyPercent },
            {CrowPicturesQuality.ThirtyPercent,Language.ThirtyPercent },
            {CrowPicturesQuality.FortyPercent,Language.FortyPercent },
            {CrowPicturesQuality.FiftyPercent,Language.FiftyPercent },
            {CrowPicturesQuality.SixtyPercent,Language.SixtyPercent },
            {CrowPicturesQuality.SeventyPercent,Language.SeventyPercent },
            {CrowPicturesQuality.EightyPercent,Language.EightyPercent },
            {CrowPicturesQuality.NinetyPercent,Language.NinetyPercent }
        };

        /// <summary>
        /// Index of this camera in CrowVideoConfig. Every property, current and original, reads and
        /// writes this element only.
        /// </summary>
        private int _number;
        /// <summary>
        /// Working configuration the user edits. The `as` cast yields null when _model is a
        /// different proxy type.
        /// </summary>
        private Lun11m5ConfigurationProxy ConfigProxy=> _model as Lun11m5ConfigurationProxy;

        /// <summary>
        /// Baseline configuration that the Original* properties read and the IsChanged* properties
        /// compare against.
        /// </summary>
        private Lun11m5ConfigurationProxy ConfigProxyOrig => _model.GetOriginalLunConfigurationProxy() as Lun11m5ConfigurationProxy;
        /// <summary>
        /// Starts as the full list of wireless zone labels. The WrlsZones getter recomputes its
        /// list each time and does not read this field.
        /// </summary>
        private List<string> _WrlsZones;
        /// <summary>
        /// Dropdown items: the NotUse label followed by "1" to "192", filled in by the constructor.
        /// </summary>
        public List<string> ZonesNumbers { get; set; }
        /// <summary>
        /// These four lists hold the dictionary labels for binding and are filled once in the
        /// constructor.
        /// </summary>
        public List<string> Types { get; set; }
        public List<string> PictureCounts { get; set; }
        public List<string> Quality { get; set; }
        public List<string> Rates{ get; set; }
        /// <summary>
        /// Current packed settings word for this slot, re-read on each access, so consecutive
        /// setters see each other's writes.
        /// </summary>
        private UInt32 _CameraSettings
        {
            get
            {
                return ConfigProxy.Configuration.CrowVideoConfig[_number].CameraSettings;
            }
        }
        /// <summary>
        /// Same word from the original configuration, used by the Original* properties.
        /// </summary>
        private UInt32 _OriginalCameraSettings
        {
            get
            {
                return ConfigProxyOrig.Configuration.CrowVideoConfig[_number].CameraSettings;
            }
        }
        /// <summary>
        /// Field at offset 0, width 3, so it holds 0 to 7. The constructor sets it to 2 when it
        /// applies default settings.
        /// </summary>
        private UInt32 GainControl
        {
            get
            {
                return CameraEventSettingsHelper.getBitfield(_CameraSettings, 0, 3);
            }
            set
            {
                // Merges the new field value into the current word and stores the whole word back,
                // which leaves the other fields unchanged.
                ConfigProxy.Configuration.CrowVideoConfig[_number].CameraSettings= CameraEventSettingsHelper.setBitfield(_CameraSettings, 0, 3, value);
            }
        }

        /// <summary>
        /// Tests one bit of the 16-bit group_mask. For example, groupNumber 2 checks mask 0x0004,
        /// and that bit backs Group3.
        /// </summary>
        private Boolean GetGroupValue(int groupNumber)
        {
            return 0<(ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings.group_mask & (UInt16)(1 << groupNumber));
        }

        /// <summary>
        /// Wireless zone stored in the 6-bit field at offset 1 of StateMode and shown as 145 plus
        /// the field value. Stored values 48 to 63 read as NotUse.
        /// </summary>
        public String WrlsZone
        {
            get  
            {
                UInt32 zone= CameraEventSettingsHelper.getBitfield(ConfigProxy.Configuration.CrowVideoConfig[_number].StateMode, 1, 6);
                // A field above 47 would give a label past 192, the last entry in the zone list,
                // so it is shown as NotUse instead.
                if (zone>47||zone<0)
                {
                    return Language.NotUse;
                }
                else
                {
                    // For example, a stored value of 3 is shown as "148" and a stored value of 0
                    // as "145".
                    return (145+zone).ToString();
                }
            }
            set
            {
                int tmp;
                // NotUse is stored as 63, the largest value a 6-bit field can hold, and the getter
                // reads it back as NotUse because it is above 47.
                if (value==Language.NotUse)
                {
                    tmp = 63;
                }
                else
                {
                    // The label must be numeric unless it is NotUse. "150" is parsed and becomes 5
                    // after the 145 offset is removed.
                    tmp = int.Parse(value);
                    tmp -= 145;
                } 
                // Rewrites only bits 1 to 6 of StateMode, so the enable bit 0 set by Enabled is
                // kept.
                ConfigProxy.Configuration.CrowVideoConfig[_number].StateMode = (byte)CameraEventSettingsHelper.setBitfield(ConfigProxy.Configuration.CrowVideoConfig[_number].StateMode, 1, 6, (uint)tmp);
                OnPropertyChanged(nameof(IsChangedWrlsZone));
            }
        }

        /// <summary>
        /// Compares labels rather than raw bits, so any two stored values above 47 count as equal
        /// because both read as NotUse.
        /// </summary>
        public Boolean IsChangedWrlsZone => !WrlsZone.Equals(OriginalWrlsZone);

        /// <summary>
        /// Decodes the same way as the WrlsZone getter, but from the original configuration.
        /// </summary>
        public String OriginalWrlsZone
        {    
            get
            {
                UInt32 zone = CameraEventSettingsHelper.getBitfield(ConfigProxyOrig.Configuration.CrowVideoConfig[_number].StateMode, 1, 6);
                if (zone > 47 || zone < 0)
                {
                    return Language.NotUse;
                }
                else
                {
                    return (145 + zone).ToString();
                }
            }
        }

        /// <summary>
        /// Resolution is the 2-bit field at offset 16. A code with no dictionary entry is shown as
        /// the 320x240 label.
        /// </summary>
        public String Resolution
        {
            get
            {
                String zone;
                CrowResolutionEnum tmp = (CrowResolutionEnum)(Int32)CameraEventSettingsHelper.getBitfield(_CameraSettings, 16, 2);
                // Falls back to a label so the bound dropdown always has a valid selection, even
                // when the stored bits are unknown.
                if (!ResolutionTypes.TryGetValue(tmp, out zone)) zone = Language.Resolution320x240;
                return zone;
            }
            set
            {
                // Looks up the enum key whose label matches the chosen text, then writes that
                // key's integer value into the field.
                CrowResolutionEnum translateScannerType = NorbeRex.SharedResources.Extensions.CommonExtension.KeyByValue(ResolutionTypes, value);
                ConfigProxy.Configuration.CrowVideoConfig[_number].CameraSettings = CameraEventSettingsHelper.setBitfield(_CameraSettings, 16, 2, (uint)(int)translateScannerType);
                OnPropertyChanged(nameof(IsChangedResolution));
            }
        }
        /// <summary>
        /// True when the current and original fields decode to different labels.
        /// </summary>
        public Boolean IsChangedResolution => !Resolution.Equals(OriginalResolution);

        /// <summary>
        /// Uses the same decoding and fallback as Resolution, applied to the original word.
        /// </summary>
        public String OriginalResolution
        {
            get
            {
                String zone;
                CrowResolutionEnum tmp = (CrowResolutionEnum)(Int32)CameraEventSettingsHelper.getBitfield(_OriginalCameraSettings, 16, 2);
                if (!ResolutionTypes.TryGetValue(tmp, out zone)) zone = Language.Resolution320x240;
                return zone;
            }
        }
        




        /// <summary>
        /// Picture count is the 3-bit field at offset 8. A code with no dictionary entry is shown
        /// as OneShoot, and the setter reverses the lookup through KeyByValue.
        /// </summary>
        public String CountPicturesInSet
        {
            get
            {
                String zone;
                CrowPicturesCountEnum tmp = (CrowPicturesCountEnum)(Int32)CameraEventSettingsHelper.getBitfield(_CameraSettings, 8, 3);
                if (!PicturesCount.TryGetValue(tmp, out zone)) zone = Language.OneShoot;
                return zone;
            }
            set
            {
                CrowPicturesCountEnum translateScannerType = NorbeRex.SharedResources.Extensions.CommonExtension.KeyByValue(PicturesCount, value);
                ConfigProxy.Configuration.CrowVideoConfig[_number].CameraSettings = CameraEventSettingsHelper.setBitfield(_CameraSettings, 8, 3, (uint)(int)translateScannerType);
                OnPropertyChanged(nameof(IsChangedCountPicturesInSet));
            }
        }
        /// <summary>
        /// Change flag for the picture count. It compares decoded labels, not raw bits.
        /// </summary>
        public Boolean IsChangedCountPicturesInSet => !CountPicturesInSet.Equals(OriginalCountPicturesInSet);
        public String OriginalCountPicturesInSet
        {
            get
            {
                String zone;
                CrowPicturesCountEnum tmp = (CrowPicturesCountEnum)(Int32)CameraEventSettingsHelper.getBitfield(_OriginalCameraSettings, 8, 3);
                if (!PicturesCount.TryGetValue(tmp, out zone)) zone = Language.OneShoot;
                return zone;
            }
        }

        /// <summary>
        /// Picture rate is the 3-bit field at offset 18. A code with no dictionary entry falls back
        /// to the Rate0_3 label.
        /// </summary>
        public String PictureRate
        {
            get
            {
                String zone;
                CrowPicturesRateEnum tmp = (CrowPicturesRateEnum)(Int32)CameraEventSettingsHelper.getBitfield(_CameraSettings, 18, 3);
                if (!PicturesRates.TryGetValue(tmp, out zone)) zone = Language.Rate0_3;
                return zone;
            }
            set
            {
                CrowPicturesRateEnum translateScannerType = NorbeRex.SharedResources.Extensions.CommonExtension.KeyByValue(PicturesRates, value);
                ConfigProxy.Configuration.CrowVideoConfig[_number].CameraSettings = CameraEventSettingsHelper.setBitfield(_CameraSettings, 18, 3, (uint)(int)translateScannerType);
                OnPropertyChanged(nameof(IsChangedPictureRate));
            }
        }
        public Boolean IsChangedPictureRate => !PictureRate.Equals(OriginalPictureRate);
        public String OriginalPictureRate
        {
            get
            {
                String zone;
                CrowPicturesRateEnum tmp = (CrowPicturesRateEnum)(Int32)CameraEventSettingsHelper.getBitfield(_OriginalCameraSettings, 18, 3);
                if (!PicturesRates.TryGetValue(tmp, out zone)) zone = Language.Rate0_3;
                return zone;
            }
        }

        /// <summary>
        /// Sets or clears one bit of group_mask and leaves the other fifteen bits as they were.
        /// Group1 to Group16 pass bit indexes 0 to 15.
        /// </summary>
        public void SetGroupValue(UInt16 groupNumber, Boolean value)
        {
            if (value)
            {
                ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings.group_mask |= (UInt16)(1 << groupNumber);
            }
            else
            {
                // Clears the bit through a complemented mask. For groupNumber 0 the mask is
                // 0xFFFE, so only bit 0 is cleared.
                ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings.group_mask &= (UInt16)~(1 << groupNumber);
            }

        }
        /// <summary>
        /// Sets _number first, because every property used below indexes by it. It then fills in
        /// missing or blank settings, builds the dropdown lists and refreshes the status image and
        /// the view.
        /// </summary>
        public CrowVideoViewModel(BaseLun11m5ConfigurationProxy model, int number) 
            : base(model)
        {
            _number = number;
            // Gives zone_num four bytes when it is null, so the Zone1 to Zone4 accessors have an
            // element to read.
            if(ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings.zone_num==null) ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings.zone_num = new Byte[4];
            // Builds 193 items: NotUse at index 0, followed by "1" to "192".
            ZonesNumbers= new List<string>(Enumerable.Range(1, 192).Select(x => x.ToString()));
            ZonesNumbers.Insert(0, Language.NotUse);
            // Builds 49 items: NotUse, followed by "145" to "192", which are the 48 values the
            // 6-bit field can show.
            _WrlsZones = new List<string>(Enumerable.Range(145, 48).Select(x => x.ToString()));
            _WrlsZones.Insert(0, Language.NotUse);
            // A word that is all zeros or all ones is treated as unset. Defaults are then written
            // through the setters, one field at a time, on top of the current word. Bits that no
            // setter covers, such as 6, 11 and 28, keep their starting value.
            if (_CameraSettings == 0 || _CameraSettings == uint.MaxValue)
            {
                Sharpness = false;
                Contrast = false;
                PetFilter = false;
                Resolution = Language.Resolution320x240;
                PictureRate = Language.Rate2;
                CountPicturesInSet = Language.OneShoot;
                PicQuality = Language.NinetyPercent;
                // Because these writes go through the normal setters, the ones that have them also
                // raise their IsChanged notifications during construction.
                GainControl = 2;
                NumberOfPulse = 2;
                CameraEnable = 1;
                MuteDetection = 0;
                IndicationLED = 1;
                SystemState = 0;
                HoldOffTime = 4;
                DifJpegRatio = 0;
                JpegMode = 0;
            }
            // Built after the defaults are applied, from the values of the static dictionaries.
            Types = new List<string>(ResolutionTypes.Values);
            PictureCounts = new List<string>(PicturesCount.Values);
            Rates = new List<string>(PicturesRates.Values);
            Quality = new List<string>(PicturesQuality.Values);
            // Picks the status image from Enabled, then runs the base class refresh.
            ChangeImagePath();
            Update();
        }
        /// <summary>
        /// Runs the main constructor for slot crowSettingsNumber, then enables the slot and assigns
        /// it wireless zone `number`. For example, 150 is stored as field value 5.
        /// </summary>
        public CrowVideoViewModel(BaseLun11m5ConfigurationProxy model, int crowSettingsNumber, int number)
            :this(model,crowSettingsNumber)
        {
            Enabled = true;
            // `number` is turned into text and goes through the WrlsZone setter, so a value
            // between 145 and 192 is expected.
            WrlsZone =number.ToString();
        }
        /// <summary>
        /// Quality is the 3-bit field at offset 29. A code with no dictionary entry is shown as
        /// TwentyPercent, and the constructor default is NinetyPercent.
        /// </summary>
        public String PicQuality
        {
            get
            {
                String zone;
                // Offset 29 with width 3 covers bits 29 to 31, the top of the 32-bit word.
                CrowPicturesQuality tmp = (CrowPicturesQuality)(Int32)CameraEventSettingsHelper.getBitfield(_CameraSettings, 29, 3);
                if (!PicturesQuality.TryGetValue(tmp, out zone)) zone = Language.TwentyPercent;                
                return zone;
            }
            set
            {
                CrowPicturesQuality translateScannerType = NorbeRex.SharedResources.Extensions.CommonExtension.KeyByValue(PicturesQuality, value);
                ConfigProxy.Configuration.CrowVideoConfig[_number].CameraSettings = CameraEventSettingsHelper.setBitfield(_CameraSettings, 29, 3, (uint)(int)translateScannerType);
                OnPropertyChanged(nameof(IsChangedPicQuality));
            }
        }
        public Boolean IsChangedPicQuality => !PicQuality.Equals(OriginalPicQuality);

        public String OriginalPicQuality
        {
            get
            {
                String zone;
                CrowPicturesQuality tmp = (CrowPicturesQuality)(Int32)CameraEventSettingsHelper.getBitfield(_OriginalCameraSettings, 29, 3);
                if (!PicturesQuality.TryGetValue(tmp, out zone)) zone = Language.TwentyPercent;
                return zone;
            }
        }

        /// <summary>
        /// Lists the wireless zone labels still free for this slot. It collects the zones used by
        /// slots 0 to 15 other than this one, removes them from 145 to 192 and puts NotUse first.
        /// </summary>
        public List<String> WrlsZones
        {
            get
            {
                List<Int32> zones = new List<int>();
                for(Int32 i = 0; i < 16; i++)
                {
                    // Skips this slot, so the zone it already has stays in its own list.
                    if (i == this._number) continue;
                    UInt32 zone = CameraEventSettingsHelper.getBitfield(ConfigProxy.Configuration.CrowVideoConfig[i].StateMode, 1, 6);
                    // A slot that stores NotUse as 63 maps to 208, which lies outside 145 to 192,
                    // so it blocks no zone.
                    zones.Add((int)(zone+145));
                }
                // Except also removes duplicates, so each free zone appears once, in ascending
                // order.
                var result = Enumerable.Range(145, 48).Except(zones);
                var retStr = new List<String>(result.Select(x => x.ToString()));
                retStr.Insert(0, Language.NotUse);
                return retStr;
            }
            
            set { _WrlsZones = value; }
        }

        /// <summary>
        /// Contrast is bit 26 of CameraSettings. The getter returns true only when that bit is 1.
        /// </summary>
        public Boolean Contrast
        {
            get
            {
                return CameraEventSettingsHelper.getBitfield(_CameraSettings, 26, 1) == 1;
            }
            set
            {
                // Takes a reference to the array element, so the assignment below changes the
                // stored configuration itself.
                ref CrowVideoConfiguration camConfig = ref ConfigProxy.Configuration.CrowVideoConfig[_number];
                camConfig.CameraSettings = CameraEventSettingsHelper.setBitfield(_CameraSettings, 26, 1, (UInt32)(value ? 1 : 0));
                OnPropertyChanged(nameof(IsChangedContrast));
            }
        }

        public Boolean IsChangedContrast => !Contrast.Equals(OriginalContrast);

        /// <summary>
        /// Read from the original word, so it reflects the baseline and not the current edit.
        /// </summary>
        public Boolean OriginalContrast => CameraEventSettingsHelper.getBitfield(_OriginalCameraSettings, 26, 1) == 1;

        public Boolean Sharpness
        {
            get
            {
                return CameraEventSettingsHelper.getBitfield(_CameraSettings, 27, 1) == 1;
            }
            set
            {
                ref CrowVideoConfiguration camConfig = ref ConfigProxy.Configuration.CrowVideoConfig[_number];
                camConfig.CameraSettings = CameraEventSettingsHelper.setBitfield(_CameraSettings, 27, 1, (UInt32)(value ? 1 : 0));
                OnPropertyChanged(nameof(IsChangedSharpness));
            }
        }

        public Boolean IsChangedSharpness => !Sharpness.Equals(OriginalSharpness);

        public Boolean OriginalSharpness => CameraEventSettingsHelper.getBitfield(_OriginalCameraSettings, 27, 1) == 1;

        /// <summary>
        /// Pet filter is bit 3 of CameraSettings. The two branches differ only in the value
        /// written, 1 or 0.
        /// </summary>
        public Boolean PetFilter
        {
            get
            {
                return CameraEventSettingsHelper.getBitfield(_CameraSettings, 3, 1) == 1;
            }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.CrowVideoConfig[_number].CameraSettings = CameraEventSettingsHelper.setBitfield(_CameraSettings, 3, 1, 1);
                }
                else
                {
                    ConfigProxy.Configuration.CrowVideoConfig[_number].CameraSettings = CameraEventSettingsHelper.setBitfield(_CameraSettings, 3, 1, 0);
                }
                OnPropertyChanged(nameof(IsChangedPetFilter));
            }
        }

        public Boolean IsChangedPetFilter => !PetFilter.Equals(OriginalPetFilter);

        public Boolean OriginalPetFilter => CameraEventSettingsHelper.getBitfield(_OriginalCameraSettings, 3, 1) == 1;

        /// <summary>
        /// The single-bit setters from here to NumberOfPulse raise no IsChanged notification. They
        /// cover DifJpegRatio at bit 24, JpegMode at 25, MuteDetection at 12, IndicationLED at 13
        /// and CameraEnable at 7.
        /// </summary>
        public UInt32 DifJpegRatio
        {
            get
            {
                return CameraEventSettingsHelper.getBitfield(_CameraSettings, 24, 1);
            }
            set
            {
                ConfigProxy.Configuration.CrowVideoConfig[_number].CameraSettings = CameraEventSettingsHelper.setBitfield(_CameraSettings, 24, 1, value);
            }
        }

        public UInt32 JpegMode
        {
            get
            {
                return CameraEventSettingsHelper.getBitfield(_CameraSettings, 25, 1);
            }
            set
            {
                ConfigProxy.Configuration.CrowVideoConfig[_number].CameraSettings = CameraEventSettingsHelper.setBitfield(_CameraSettings, 25, 1, value);
            }
        }

        /// <summary>
        /// Hold-off time is the 3-bit field at offset 21, holding 0 to 7. The constructor default
        /// is 4.
        /// </summary>
        public UInt32 HoldOffTime
        {
            get
            {
                return CameraEventSettingsHelper.getBitfield(_CameraSettings, 21, 3);
            }
            set
            {
                ConfigProxy.Configuration.CrowVideoConfig[_number].CameraSettings = CameraEventSettingsHelper.setBitfield(_CameraSettings, 21, 3, value);
            }
        }

        /// <summary>
        /// System state is the 2-bit field at offset 14, holding 0 to 3.
        /// </summary>
        public UInt32 SystemState
        {
            get
            {
                return CameraEventSettingsHelper.getBitfield(_CameraSettings, 14, 2);
            }
            set
            {
                ConfigProxy.Configuration.CrowVideoConfig[_number].CameraSettings = CameraEventSettingsHelper.setBitfield(_CameraSettings, 14, 2, value);
            }
        }
 
        public UInt32 IndicationLED
        {
            get
            {
                return CameraEventSettingsHelper.getBitfield(_CameraSettings, 13, 1);
            }
            set
            {
                ConfigProxy.Configuration.CrowVideoConfig[_number].CameraSettings = CameraEventSettingsHelper.setBitfield(_CameraSettings, 13, 1, value);
            }
        }

        public UInt32 MuteDetection
        {
            get
            {
                return CameraEventSettingsHelper.getBitfield(_CameraSettings, 12, 1);
            }
            set
            {
                ConfigProxy.Configuration.CrowVideoConfig[_number].CameraSettings =  CameraEventSettingsHelper.setBitfield(_CameraSettings, 12, 1, value);
            }
        }

        public UInt32 CameraEnable
        {
            get
            {
                return CameraEventSettingsHelper.getBitfield(_CameraSettings, 7, 1);
            }
            set
            {
                ConfigProxy.Configuration.CrowVideoConfig[_number].CameraSettings = CameraEventSettingsHelper.setBitfield(_CameraSettings, 7, 1, value);
            }
        }

        /// <summary>
        /// Pulse count is the 2-bit field at offset 4, holding 0 to 3. The constructor default is
        /// 2.
        /// </summary>
        public UInt32 NumberOfPulse
        {
            get
            {
                return CameraEventSettingsHelper.getBitfield(_CameraSettings, 4, 2);
            }
            set
            {
                 ConfigProxy.Configuration.CrowVideoConfig[_number].CameraSettings = CameraEventSettingsHelper.setBitfield(_CameraSettings, 4, 2, value);
            }
        }

        /// <summary>
        /// Read-only view of the slot index given to the constructor.
        /// </summary>
        public Int32 Number => _number;

        /// <summary>
        /// Shows the green image when the slot is enabled and the red one otherwise. The Enabled
        /// setter calls it again after every change.
        /// </summary>
        protected override void ChangeImagePath()
        {
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }

        /// <summary>
        /// Enabled is bit 0 of StateMode. Bits 1 to 6 of the same byte hold the wireless zone.
        /// </summary>
        public Boolean Enabled
        {
            get
            {
                return (ConfigProxy.Configuration.CrowVideoConfig[_number].StateMode & 1) == 1;
            }

            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.CrowVideoConfig[_number].StateMode |= 1;
                }
                else
                {
                    // Masking with 254 (0xFE) clears only bit 0 and keeps the stored zone bits.
                    ConfigProxy.Configuration.CrowVideoConfig[_number].StateMode &= 254;
                }
                // Updates the image first, then tells listeners through RaiseUpdated, and then
                // raises the change flag.
                ChangeImagePath();
                RaiseUpdated();
                OnPropertyChanged(nameof(IsChangedEnabled));
            }
        }
        public Boolean IsChangedEnabled => !Enabled.Equals(OriginalEnabled);

        /// <summary>
        /// When there is no original configuration, this reads as false, so an enabled slot then
        /// counts as changed.
        /// </summary>
        public Boolean OriginalEnabled => ConfigProxyOrig!=null && (ConfigProxyOrig.Configuration.CrowVideoConfig[_number].StateMode & 1) == 1;

        /// <summary>
        /// Reads and writes the ZonesAlarm flag in cameraEventSettings through
        /// CameraEventSettingsHelper. GroupAlarm, GroupArmed, GroupOpen and GroupFire work the same
        /// way with their own EventsSettings values.
        /// </summary>
        public Boolean ZoneAlarm
        {
            get
            {
                return CameraEventSettingsHelper.GetCameraGroupState(ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings, EventsSettings.ZonesAlarm);
            }

            set
            {
                // Passes the settings by ref, so the helper's change is made on the stored
                // configuration element.
                CameraEventSettingsHelper.SetCameraGroupState(ref ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings, EventsSettings.ZonesAlarm, value);
                OnPropertyChanged(nameof(IsChangedZoneAlarm));
            }
        }

        public Boolean GroupAlarm
        {
            get
            {
                return CameraEventSettingsHelper.GetCameraGroupState(ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings, EventsSettings.GroupsAlarm);
            }

            set
            {
                CameraEventSettingsHelper.SetCameraGroupState(ref ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings, EventsSettings.GroupsAlarm, value);
                OnPropertyChanged(nameof(IsChangedGroupAlarm));
            }
        }

        public Boolean GroupArmed
        {
            get
            {
                return CameraEventSettingsHelper.GetCameraGroupState(ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings, EventsSettings.GroupsArm);
            }

            set
            {
                CameraEventSettingsHelper.SetCameraGroupState(ref ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings, EventsSettings.GroupsArm, value);
                OnPropertyChanged(nameof(IsChangedGroupArmed));
            }
        }

        public Boolean GroupOpen
        {
            get
            {
                return CameraEventSettingsHelper.GetCameraGroupState(ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings, EventsSettings.GroupsDisarm);
            }

            set
            {
                CameraEventSettingsHelper.SetCameraGroupState(ref ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings, EventsSettings.GroupsDisarm, value);
                OnPropertyChanged(nameof(IsChangedGroupOpen));
            }
        }

        public Boolean GroupFire
        {
            get
            {
                return CameraEventSettingsHelper.GetCameraGroupState(ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings, EventsSettings.GroupsFire);
            }

            set
            {
                CameraEventSettingsHelper.SetCameraGroupState(ref ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings, EventsSettings.GroupsFire, value);
                OnPropertyChanged(nameof(IsChangedGroupFire));
            }
        }

        /// <summary>
        /// Zone1 to Zone4 use slots 0 to 3 of zone_num. That four-byte array is created in the
        /// constructor when it is missing.
        /// </summary>
        public String Zone1
        {
            get
            {
                return CameraEventSettingsHelper.getZone(ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings, 0);
            }
            set
            {
                CameraEventSettingsHelper.setZone(ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings, 0, value);
                OnPropertyChanged(nameof(IsChangedZone1));
            }
        }

        public String Zone2
        {
            get
            {
                return CameraEventSettingsHelper.getZone(ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings, 1);
            }
            set
            {
                CameraEventSettingsHelper.setZone(ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings, 1, value);
                OnPropertyChanged(nameof(IsChangedZone2));
            }
        }

        public String Zone3
        {
            get
            {
                return CameraEventSettingsHelper.getZone(ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings, 2);
            }
            set
            {
                CameraEventSettingsHelper.setZone(ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings, 2, value);
                OnPropertyChanged(nameof(IsChangedZone3));
            }
        }


        public String Zone4
        {
            get
            {
                return CameraEventSettingsHelper.getZone(ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings, 3);
            }
            set
            {
                CameraEventSettingsHelper.setZone(ConfigProxy.Configuration.CrowVideoConfig[_number].cameraEventSettings, 3, value);
                OnPropertyChanged(nameof(IsChangedZone4));
            }
        }

        /// <summary>
        /// Group1 to Group16 map to group_mask bits 0 to 15. Each setter also raises its own
        /// IsChanged flag.
        /// </summary>
        public Boolean Group1
        {
            get { return GetGroupValue(0); }
            set { SetGroupValue(0, value); OnPropertyChanged(nameof(IsChangedGroup1)); }
        }
        public Boolean Group2
        {
            get { return GetGroupValue(1); }
            set { SetGroupValue(1, value); OnPropertyChanged(nameof(IsChangedGroup2)); }
        }
        public Boolean Group3
        {
            get { return GetGroupValue(2); }
            set { SetGroupValue(2, value); OnPropertyChanged(nameof(IsChangedGroup3)); }
        }
        public Boolean Group4
        {
            get { return GetGroupValue(3); }
            set { SetGroupValue(3, value); OnPropertyChanged(nameof(IsChangedGroup4)); }
        }
        public Boolean Group5
        {
            get { return GetGroupValue(4); }
            set { SetGroupValue(4, value); OnPropertyChanged(nameof(IsChangedGroup5)); }
        }
        public Boolean Group6
        {
            get { return GetGroupValue(5); }
            set { SetGroupValue(5, value); OnPropertyChanged(nameof(IsChangedGroup6)); }
        }
        public Boolean Group7
        {
            get { return GetGroupValue(6); }
            set { SetGroupValue(6, value); OnPropertyChanged(nameof(IsChangedGroup7)); }
        }
        public Boolean Group8
        {
            get { return GetGroupValue(7); }
            set { SetGroupValue(7, value); OnPropertyChanged(nameof(IsChangedGroup8)); }
        }
        public Boolean Group9
        {
            get { return GetGroupValue(8); }
            set { SetGroupValue(8, value); OnPropertyChanged(nameof(IsChangedGroup9)); }
        }
        public Boolean Group10
        {
            get { return GetGroupValue(9); }
            set { SetGroupValue(9, value); OnPropertyChanged(nameof(IsChangedGroup10)); }
        }
        public Boolean Group11
        {
            get { return GetGroupValue(10); }
            set { SetGroupValue(10, value); OnPropertyChanged(nameof(IsChangedGroup11)); }
        }
        public Boolean Group12
        {
            get { return GetGroupValue(11); }
            set { SetGroupValue(11, value); OnPropertyChanged(nameof(IsChangedGroup12)); }
        }
        public Boolean Group13
        {
            get { return GetGroupValue(12); }
            set { SetGroupValue(12, value); OnPropertyChanged(nameof(IsChangedGroup13)); }
        }
        public Boolean Group14
        {
            get { return GetGroupValue(13); }
            set { SetGroupValue(13, value); OnPropertyChanged(nameof(IsChangedGroup14)); }
        }
        public Boolean Group15
        {
            get { return GetGroupValue(14); }
            set { SetGroupValue(14, value); OnPropertyChanged(nameof(IsChangedGroup15)); }
        }
        public Boolean Group16
        {
            get { return GetGroupValue(15); }
            set { SetGroupValue(15, value); OnPropertyChanged(nameof(IsChangedGroup16)); }
        }
        /// <summary>
        /// Change flags for the groups compare the current bit with the same bit in the original
        /// mask.
        /// </summary>
        public Boolean IsChangedGroup1 => !Group1.Equals(OriginalGroup1);
        /// <summary>
        /// Same bit test as GetGroupValue, applied to the original configuration's group_mask.
        /// </summary>
        private Boolean GetOriginalGroup(Int32 ofset)
        {
            return 0 < (ConfigProxyOrig.Configuration.CrowVideoConfig[_number].cameraEventSettings.group_mask & (1<<ofset));
        }
        public Boolean OriginalGroup1 => GetOriginalGroup(0);
        public Boolean IsChangedGroup2 => !Group2.Equals(OriginalGroup2);
        public Boolean OriginalGroup2 => GetOriginalGroup(1);
        public Boolean IsChangedGroup3 => !Group3.Equals(OriginalGroup3);
        public Boolean OriginalGroup3 => GetOriginalGroup(2);
        public Boolean IsChangedGroup4 => !Group4.Equals(OriginalGroup4);
        public Boolean OriginalGroup4 => GetOriginalGroup(3);
        public Boolean IsChangedGroup5 => !Group5.Equals(OriginalGroup5);
        public Boolean OriginalGroup5 => GetOriginalGroup(4);
        public Boolean IsChangedGroup6 => !Group6.Equals(OriginalGroup6);
        public Boolean OriginalGroup6 => GetOriginalGroup(5);

        public Boolean IsChangedGroup7 => !Group7.Equals(OriginalGroup7);
        public Boolean OriginalGroup7 => GetOriginalGroup(6);
        public Boolean IsChangedGroup8 => !Group8.Equals(OriginalGroup8);
        public Boolean OriginalGroup8 => GetOriginalGroup(7);
        public Boolean IsChangedGroup9 => !Group9.Equals(OriginalGroup9);
        public Boolean OriginalGroup9 => GetOriginalGroup(8);
        public Boolean IsChangedGroup10 => !Group10.Equals(OriginalGroup10);
        public Boolean OriginalGroup10 => GetOriginalGroup(9);
        public Boolean IsChangedGroup11 => !Group11.Equals(OriginalGroup11);
        public Boolean OriginalGroup11 => GetOriginalGroup(10);

        public Boolean IsChangedGroup12 => !Group12.Equals(OriginalGroup12);
        public Boolean OriginalGroup12 => GetOriginalGroup(11);
        public Boolean IsChangedGroup13 => !Group13.Equals(OriginalGroup13);
        public Boolean OriginalGroup13 => GetOriginalGroup(12);
        public Boolean IsChangedGroup14 => !Group14.Equals(OriginalGroup14);
        public Boolean OriginalGroup14 => GetOriginalGroup(13);
        public Boolean IsChangedGroup15 => !Group15.Equals(OriginalGroup15);
        public Boolean OriginalGroup15 => GetOriginalGroup(14);
        public Boolean IsChangedGroup16 => !Group16.Equals(OriginalGroup16);
        public Boolean OriginalGroup16 => GetOriginalGroup(15);
        /// <summary>
        /// The zone change flags compare the helper's current text with the text GetOriginZone
        /// builds from the original byte.
        /// </summary>
        public Boolean IsChangedZone1 => !Zone1.Equals(OriginalZone1);
        public String OriginalZone1 => GetOriginZone(0);
        public Boolean IsChangedZone2 => !Zone2.Equals(OriginalZone2);
        public String OriginalZone2 => GetOriginZone(1);
        public Boolean IsChangedZone3 => !Zone3.Equals(OriginalZone3);
        public String OriginalZone3 => GetOriginZone(2);
        public Boolean IsChangedZone4 => !Zone4.Equals(OriginalZone4);
        public String OriginalZone4 => GetOriginZone(3);
        public Boolean IsChangedZoneAlarm => !ZoneAlarm.Equals(OriginalZoneAlarm);
        /// <summary>
        /// Reads the original through the same helper and flag as ZoneAlarm. The other originals
        /// below test SettingsEvent bits directly.
        /// </summary>
        public Boolean OriginalZoneAlarm => CameraEventSettingsHelper.GetCameraGroupState(ConfigProxyOrig.Configuration.CrowVideoConfig[_number].cameraEventSettings, EventsSettings.ZonesAlarm);
        public Boolean IsChangedGroupAlarm => !GroupAlarm.Equals(OriginalGroupAlarm);
        /// <summary>
        /// Original group flags test SettingsEvent bits 0x2, 0x4, 0x8 and 0x10 for alarm, armed,
        /// open and fire. Each reads false when there is no original configuration.
        /// </summary>
        public Boolean OriginalGroupAlarm => ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.CrowVideoConfig[_number].cameraEventSettings.SettingsEvent & 0x2) > 0;
        public Boolean IsChangedGroupArmed => !GroupArmed.Equals(OriginalGroupArmed);
        public Boolean OriginalGroupArmed => ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.CrowVideoConfig[_number].cameraEventSettings.SettingsEvent & 0x4) > 0;
        public Boolean IsChangedGroupOpen => !GroupOpen.Equals(OriginalGroupOpen);
        public Boolean OriginalGroupOpen => ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.CrowVideoConfig[_number].cameraEventSettings.SettingsEvent & 0x8) > 0;
        public Boolean IsChangedGroupFire => !GroupFire.Equals(OriginalGroupFire);
        public Boolean OriginalGroupFire => ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.CrowVideoConfig[_number].cameraEventSettings.SettingsEvent & 0x10) > 0;

        /// <summary>
        /// Decodes one original zone byte: 0xFF means NotUse, and any other byte is shown one
        /// higher, so 0 becomes "1" and 191 becomes "192". This matches the ZonesNumbers list.
        /// </summary>
        private String GetOriginZone(Int32 zoneIndex)
        {
            // Reads zone_num of the original configuration, which the constructor does not create
            // when it is null.
            if (ConfigProxyOrig.Configuration.CrowVideoConfig[_number].cameraEventSettings.zone_num[zoneIndex] == 0xFF) return Language.NotUse;
            else
                return ((Byte)(ConfigProxyOrig.Configuration.CrowVideoConfig[_number].cameraEventSettings.zone_num[zoneIndex] + 1)).ToString();
        }

        /// <summary>
        /// True only when the wireless receiver type equals CrowRF and DozorEnable is not On. Both
        /// conditions must hold.
        /// </summary>
        public Boolean CanConfigureCrowVideo => ConfigProxy.Configuration.WirelessZonesRecieverType == (Byte)ManchesterScannerType.CrowRF && ConfigProxy.Configuration.DozorEnable != (Byte)GlobalOnOff.On;
    }
}
