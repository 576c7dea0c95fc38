/*
 * Edits one camera entry of the DozorConf array in the working configuration, chosen by the index
 * given to the constructor. For each setting it reports whether the value differs from the same
 * entry in the original configuration. Current values are read and written directly in
 * ConfigProxy.Configuration, mostly as bits of CameraSettings, bits of the group_mask word, and
 * event settings handled by CameraEventSettingsHelper. The Original getters read the same places
 * through ConfigProxyOrig, and the IsChanged getters compare the two. Setters raise the matching
 * IsChanged notification, and the IDataErrorInfo members check the photo amount against the camera
 * memory value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using NorbeRex.Lun11Mod3.Helpers;
using NorbeRex.Lun11Mod3.Model;
using NorbeRex.Lun11Mod5.Model.Enums;
using NorbeRex.SharedResources.Extensions;
using Languages;

namespace NorbeRex.Lun11Mod3.ViewModel
{
    public class DozorCameraViewModel : DozorViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Working configuration from _model; every editable property below writes into it.
        /// </summary>
        private Lun11M3ConfigurationProxy ConfigProxy
        {
            get
            {
                return _model as Lun11M3ConfigurationProxy;
            }
        }

        /// <summary>
        /// Original configuration, fetched from the model on every read and used only by the
        /// Original getters.
        /// </summary>
        private Lun11M3ConfigurationProxy ConfigProxyOrig
        {
            get
            {
                return _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy;
            }
        }

        /// <summary>
        /// Index into DozorConf; the four-entry loops in the list properties treat it as 0 to 3.
        /// </summary>
        private int _number;

        /// <summary>
        /// Maps the resolution enum to its display text. The getters translate bit 0x02 through
        /// this table, and the Resolution setter maps the text back.
        /// </summary>
        public static readonly Dictionary<ResolutionEnum, string> ResolutionTypes = new Dictionary<ResolutionEnum, string>
        {
            {ResolutionEnum.r_360X288, Language.Resolution360x288},
            {ResolutionEnum.r_720X576, Language.Resolution720x576}
        };

        /// <summary>
        /// Creates a four-entry DozorConf array when the configuration has none, so later
        /// properties have an entry to index. RaiseUpdated runs last, after the icon and the
        /// resolution list are ready.
        /// </summary>
        public DozorCameraViewModel(BaseLun11M3ConfigurationProxy model, int number) : base(model)
        {
            _number = number;

            // задававаемые по умолчанию значения
            if (ConfigProxy.Configuration.DozorConf == null)
                ConfigProxy.Configuration.DozorConf = new Lun11MDozorConfig[4];

            // Gives this camera a four-byte zone_num when missing, because the Zone properties use
            // slots 0 to 3.
            if (ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings.zone_num == null)
                ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings.zone_num = new byte[4];

            // Fills the zone choices with the NotUse label first, then "1" to "192", 193 entries
            // in all.
            ZonesNumbers = new List<string>(Enumerable.Range(1, 192).Select(x => x.ToString()));
            ZonesNumbers.Insert(0, Language.NotUse);

            Number = number;
            ChangeImagePath();

            Types = new List<string>(ResolutionTypes.Values);
            RaiseUpdated();
        }

        public List<string> Types { get; set; }

        /// <summary>
        /// Returns false as soon as any of three conditions holds: WebPcnModeEnable is 4 while
        /// ritm_enable is 0; one of the first 16 CrowVideoConfiguration entries has StateMode bit
        /// 0x01 set; or WifiConfig has both Uart and Enable equal to 1. Only when none holds is the
        /// result true. The loop indexes entries 0 to 15, so that array needs at least 16 entries.
        /// </summary>
        public bool CrowDisable
        {
            get
            {
                var configuration = ConfigProxy.Configuration;
                if ((configuration.WebPcnModeEnable == 4) && (configuration.ritm_enable == 0))
                    return false;

                for (var i = 0; i < 16; i++)
                {
                    if ((configuration.CrowVideoConfiguration[i].StateMode & 0x01) == 0x01)
                    {
                        return false;
                    }
                }

                if ((configuration.WifiConfig.Uart == 1) && (configuration.WifiConfig.Enable == 1))
                {
                    return false;
                }
                
                return true;
            }
        }

        /// <summary>
        /// Exposes bit 0x01 of this camera's CameraSettings. Setting it also sets DozorEnable to 1.
        /// Clearing it sets DozorEnable to 0 only when bit 0x01 is clear in all four entries.
        /// Example: with cameras 0 and 2 enabled, disabling camera 2 keeps DozorEnable at 1, and
        /// disabling camera 0 afterwards drops it to 0.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return (ConfigProxy.Configuration.DozorConf[_number].CameraSettings & 0x01) == 0x01;
            }
            set
            {
                var cfg = ConfigProxy.Configuration;
                if (value)
                {
                    cfg.DozorConf[_number].CameraSettings |= 0x01;
                    cfg.DozorEnable = 1;
                }
                else
                {
                    cfg.DozorConf[_number].CameraSettings &= 0xFE;

                    // Reads all four entries, including this one whose bit was just cleared, so
                    // the shared flag reflects the state after this change.
                    var state1 = cfg.DozorConf[0].CameraSettings;
                    var state2 = cfg.DozorConf[1].CameraSettings;
                    var state3 = cfg.DozorConf[2].CameraSettings;
                    var state4 = cfg.DozorConf[3].CameraSettings;

                    if ((state1 & 0x01) == 0 && (state2 & 0x01) == 0 && (state3 & 0x01) == 0 && (state4 & 0x01) == 0)
                    {
                        cfg.DozorEnable = 0;
                    }
                }

                // change icon
                ChangeImagePath();
                // Listeners are told after the icon has been recomputed from the new bit.
                RaiseUpdated();

                OnPropertyChanged("IsChangedEnabled");
            }
        }

        /// <summary>
        /// Bit 0x02 of CameraSettings selects 720x576 when set and 360x288 when clear. The text
        /// comes from ResolutionTypes, with the 360x288 text as the fallback when a lookup fails.
        /// </summary>
        public string Resolution
        {
            get
            {
                var resolutionValue = (ConfigProxy.Configuration.DozorConf[_number].CameraSettings & 0x02) == 0x02
                                          ? ResolutionEnum.r_720X576
                                          : ResolutionEnum.r_360X288;

                string value;
                if (!ResolutionTypes.TryGetValue(resolutionValue, out value)) value = Language.Resolution360x288;

                return value;
            }
            set
            {
                // KeyByValue turns the chosen text back into the enum. Any result other than
                // r_720X576 clears bit 0x02 with mask 0xFD and leaves the Enabled bit alone.
                var intValue = ResolutionTypes.KeyByValue(value);
                if (intValue == ResolutionEnum.r_720X576)
                {
                    ConfigProxy.Configuration.DozorConf[_number].CameraSettings |= 0x02;
                }
                else
                {
                    ConfigProxy.Configuration.DozorConf[_number].CameraSettings &= 0xFD;
                }
                OnPropertyChanged("IsChangedResolution");
            }
        }

        /// <summary>
        /// Changes only the index and raises no notification; every other property reads _number on
        /// each access.
        /// </summary>
        public int Number
        {
            get
            {
                return _number;
            }
            set
            {
                _number = value;
            }
        }

        /// <summary>
        /// Stores the byte as given in timer_do_photo; the setter notifies only
        /// IsChangedTimerDoPhoto.
        /// </summary>
        public byte TimerDoPhoto
        {
            get
            {
                return ConfigProxy.Configuration.DozorConf[_number].timer_do_photo;
            }
            set
            {
                ConfigProxy.Configuration.DozorConf[_number].timer_do_photo = value;
                OnPropertyChanged("IsChangedTimerDoPhoto");
            }
        }

        /// <summary>
        /// Shows the amount_photo byte as text for binding. Convert.ToByte throws on text that is
        /// not a number from 0 to 255, so the stored byte stays unchanged then.
        /// </summary>
        public string PhotoAmount
        {
            get
            {
                return ConfigProxy.Configuration.DozorConf[_number].amount_photo.ToString();
            }
            set
            {
                ConfigProxy.Configuration.DozorConf[_number].amount_photo = Convert.ToByte(value);
                OnPropertyChanged("IsChangedPhotoAmount");
            }
        }

        /// <summary>
        /// Shows the memory_on_camera byte as text, with the same 0 to 255 limit on input as
        /// PhotoAmount.
        /// </summary>
        public string CameraMemoryStorage
        {
            get
            {
                return ConfigProxy.Configuration.DozorConf[_number].memory_on_camera.ToString();
            }
            set
            {
                ConfigProxy.Configuration.DozorConf[_number].memory_on_camera = Convert.ToByte(value);

                // Writes the unchanged photo amount back through its setter to raise
                // IsChangedPhotoAmount. The PhotoAmount notification below then makes the view
                // query the validation indexer again, whose result depends on both values.
                PhotoAmount = PhotoAmount;
                OnPropertyChanged("IsChangedCameraMemoryStorage");
                OnPropertyChanged("PhotoAmount");
            }
        }

        /// <summary>
        /// The zone alarm and the four group event flags live in cameraEventSettings and go through
        /// CameraEventSettingsHelper. The setters pass the array element's field by ref so the
        /// helper can modify the stored settings directly.
        /// </summary>
        public bool ZoneAlarm
        {
            get
            {
                return CameraEventSettingsHelper.GetCameraGroupState(
                    ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings, EventsSettings.ZonesAlarm);
            }
            set
            {
                CameraEventSettingsHelper.SetCameraGroupState(
                    ref ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings,  EventsSettings.ZonesAlarm, value);
                OnPropertyChanged("IsChangedZoneAlarm");
            }
        }

        public bool GroupAlarm
        {
            get
            {
                return CameraEventSettingsHelper.GetCameraGroupState(
                    ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings, EventsSettings.GroupsAlarm);
            }
            set
            {
                CameraEventSettingsHelper.SetCameraGroupState(
                    ref ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings, EventsSettings.GroupsAlarm, value);
                OnPropertyChanged("IsChangedGroupAlarm");
            }
        }

        public bool GroupArmed
        {
            get
            {
                return CameraEventSettingsHelper.GetCameraGroupState(
                    ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings, EventsSettings.GroupsArm);
            }
            set
            {
                CameraEventSettingsHelper.SetCameraGroupState(
                    ref ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings, EventsSettings.GroupsArm, value);
                OnPropertyChanged("IsChangedGroupArmed");
            }
        }

        public bool GroupOpen
        {
            get
            {
                return CameraEventSettingsHelper.GetCameraGroupState(
                    ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings, EventsSettings.GroupsDisarm);
            }
            set
            {
                CameraEventSettingsHelper.SetCameraGroupState(
                    ref ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings, EventsSettings.GroupsDisarm, value);
                OnPropertyChanged("IsChangedGroupOpen");
            }
        }

        public bool GroupFire
        {
            get
            {
                return CameraEventSettingsHelper.GetCameraGroupState(
                    ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings, EventsSettings.GroupsFire);
            }
            set
            {
                CameraEventSettingsHelper.SetCameraGroupState(
                    ref ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings, EventsSettings.GroupsFire, value);
                OnPropertyChanged("IsChangedGroupFire");
            }
        }

        /// <summary>
        /// Zone slots 0 to 3 of cameraEventSettings are converted to and from text by
        /// CameraEventSettingsHelper; OriginalZone1 shows how a stored byte reads as text.
        /// </summary>
        public string Zone1
        {
            get
            {
                return CameraEventSettingsHelper.getZone(
                    ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings, 0);
            }
            set
            {
                CameraEventSettingsHelper.setZone(
                    ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings, 0, value);
                OnPropertyChanged("IsChangedZone1");
            }
        }

        /// <summary>
        /// Slot 1 of zone_num, handled like Zone1.
        /// </summary>
        public string Zone2
        {
            get
            {
                return CameraEventSettingsHelper.getZone(
                    ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings, 1);
            }
            set
            {
                CameraEventSettingsHelper.setZone(
                    ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings, 1, value);
                OnPropertyChanged("IsChangedZone2");
            }
        }

        public string Zone3
        {
            get
            {
                return CameraEventSettingsHelper.getZone(
                    ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings, 2);
            }
            set
            {
                CameraEventSettingsHelper.setZone(
                    ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings, 2, value);
                OnPropertyChanged("IsChangedZone3");
            }
        }

        public string Zone4
        {
            get
            {
                return CameraEventSettingsHelper.getZone(
                    ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings, 3);
            }
            set
            {
                CameraEventSettingsHelper.setZone(
                    ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings, 3, value);
                OnPropertyChanged("IsChangedZone4");
            }
        }

        /// <summary>
        /// Group1 to Group16 map to bits 0 to 15 of group_mask through GetGroupValue and
        /// SetGroupValue, so Group1 is 0x0001 and Group16 is 0x8000.
        /// </summary>
        public bool Group1
        {
            get
            {
                return GetGroupValue(0);
            }
            set
            {
                SetGroupValue(0, value);
                OnPropertyChanged("IsChangedGroup1");
            }
        }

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

        /// <summary>
        /// Zone picker choices, filled once by the constructor.
        /// </summary>
        public List<string> ZonesNumbers { get; set; }

        /// <summary>
        /// Offers 1 up to what remains of a budget of 16 after subtracting the memory_on_camera
        /// values of the other three cameras; entries set to 0xFF are skipped. Example: others at
        /// 4, 0xFF and 6 leave 6, giving "1" to "6". A remainder of 0 gives an empty list, and a
        /// negative total falls back to the full 16.
        /// </summary>
        public List<string> CameraMemoryStorageList
        {
            get
            {
                var maxPicture = 16;
                for (var i = 0; i < 4; i++)
                {
                    if (i != _number)
                    {
                        if (ConfigProxy.Configuration.DozorConf[i].memory_on_camera != 0xFF)
                        {
                            maxPicture -= ConfigProxy.Configuration.DozorConf[i].memory_on_camera;
                        }
                    }
                }
                if (maxPicture < 0)
                    maxPicture = 16;

                return new List<string>(Enumerable.Range(1, maxPicture).Select(x => x.ToString()));
            }
        }

        /// <summary>
        /// Uses the same budget rule as CameraMemoryStorageList, applied to the other cameras'
        /// amount_photo values; for example, others at 8, 8 and 8 give -8 and so the full list of
        /// 16.
        /// </summary>
        public List<string> PhotoAmountList
        {
            get
            {
                var maxPicture = 16;
                for (var i = 0; i < 4; i++)
                {
                    if (i != _number)
                    {
                        if (ConfigProxy.Configuration.DozorConf[i].amount_photo != 0xFF)
                        {
                            maxPicture -= ConfigProxy.Configuration.DozorConf[i].amount_photo;
                        }
                    }
                }
                if (maxPicture < 0)
                    maxPicture = 16;

                return new List<string>(Enumerable.Range(1, maxPicture).Select(x => x.ToString()));
            }
        }

        #region Changed
        /// <summary>
        /// Compares only bit 0x01, so changes to the resolution bit do not affect it.
        /// </summary>
        public bool IsChangedEnabled
        {
            get
            {
                return !Enabled.Equals(OriginalEnabled);
            }
        }

        /// <summary>
        /// Compares display texts; both sides pass through the same ResolutionTypes lookup, so
        /// equal bits give equal text.
        /// </summary>
        public bool IsChangedResolution
        {
            get
            {
                return !Resolution.Equals(OriginalResolution);
            }
        }

        public string OriginalResolution
        {
            get
            {
                var resolutionValue = (ConfigProxyOrig.Configuration.DozorConf[_number].CameraSettings & 0x02) == 0x02
                                          ? ResolutionEnum.r_720X576
                                          : ResolutionEnum.r_360X288;

                string value;
                if (!ResolutionTypes.TryGetValue(resolutionValue, out value)) value = Language.Resolution360x288;

                return value;
            }
        }

        /// <summary>
        /// Returns false when ConfigProxyOrig is null, so IsChangedEnabled then equals Enabled.
        /// </summary>
        public bool OriginalEnabled
        {
            get
            {
                return ConfigProxyOrig != null && ((ConfigProxyOrig.Configuration.DozorConf[_number].CameraSettings & 0x01) == 0x01);
            }
        }
        #endregion

        #region Zone

        public bool IsChangedZoneAlarm
        {
            get
            {
                return !ZoneAlarm.Equals(OriginalZoneAlarm);
            }
        }

        public bool OriginalZoneAlarm
        {
            get
            {
                return CameraEventSettingsHelper.GetCameraGroupState(ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings, EventsSettings.ZonesAlarm);
            }
        }

        #endregion Zone

        #region GroupAlarm

        public bool IsChangedGroupAlarm
        {
            get
            {
                return !GroupAlarm.Equals(OriginalGroupAlarm);
            }
        }

        /// <summary>
        /// The original group event flags are read directly as SettingsEvent bits 0x02, 0x04, 0x08
        /// and 0x10 for GroupAlarm, GroupArmed, GroupOpen and GroupFire. Each is false when no
        /// original proxy exists.
        /// </summary>
        public bool OriginalGroupAlarm
        {
            get
            {
                return ConfigProxyOrig != null && ((ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.SettingsEvent & 0x02) > 0x00);
            }
        }

        public bool IsChangedGroupArmed
        {
            get
            {
                return !GroupArmed.Equals(OriginalGroupArmed);
            }
        }

        public bool OriginalGroupArmed
        {
            get
            {
                return ConfigProxyOrig != null && ((ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.SettingsEvent & 0x04) > 0x00);
            }
        }

        public bool IsChangedGroupOpen
        {
            get
            {
                return !GroupOpen.Equals(OriginalGroupOpen);
            }
        }

        public bool OriginalGroupOpen
        {
            get
            {
                return ConfigProxyOrig != null && ((ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.SettingsEvent & 0x08) > 0x00);
            }
        }

        public bool IsChangedGroupFire
        {
            get
            {
                return !GroupFire.Equals(OriginalGroupFire);
            }
        }

        public bool OriginalGroupFire
        {
            get
            {
                return ConfigProxyOrig != null && ((ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.SettingsEvent & 0x10) > 0x00);
            }
        }

        #endregion GroupAlarm

        #region TimerDoPhoto

        public bool IsChangedTimerDoPhoto
        {
            get
            {
                return !TimerDoPhoto.Equals(OriginalTimerDoPhoto);
            }
        }

        public byte OriginalTimerDoPhoto
        {
            get
            {
                return ConfigProxyOrig.Configuration.DozorConf[_number].timer_do_photo;
            }
        }

        #endregion TimerDoPhoto

        #region PhotoAmount

        public bool IsChangedPhotoAmount
        {
            get
            {
                // Compares the decimal strings, which are equal exactly when the stored bytes are
                // equal.
                return !PhotoAmount.Equals(OriginalPhotoAmount);
            }
        }

        public string OriginalPhotoAmount
        {
            get
            {
                return ConfigProxyOrig.Configuration.DozorConf[_number].amount_photo.ToString();
            }
        }

        #endregion PhotoAmount

        #region CameraMemoryStorage

        public bool IsChangedCameraMemoryStorage
        {
            get
            {
                return !CameraMemoryStorage.Equals(OriginalCameraMemoryStorage);
            }
        }

        public string OriginalCameraMemoryStorage
        {
            get
            {
                return ConfigProxyOrig.Configuration.DozorConf[_number].memory_on_camera.ToString();
            }
        }

        #endregion CameraMemoryStorage

        #region Zone1

        public bool IsChangedZone1
        {
            get
            {
                return !Zone1.Equals(OriginalZone1);
            }
        }

        /// <summary>
        /// 0xFF reads as the NotUse label. Any other stored byte is shown plus one, so 0 reads "1"
        /// and 191 reads "192", matching the ZonesNumbers choices. Because 0xFF is excluded first,
        /// the byte addition cannot wrap.
        /// </summary>
        public string OriginalZone1
        {
            get
            {
                if (ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.zone_num[0] == 0xFF) return Language.NotUse;
                else return ((byte)(ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.zone_num[0] + 1)).ToString();
            }
        }

        public bool IsChangedZone2
        {
            get
            {
                return !Zone2.Equals(OriginalZone2);
            }
        }

        /// <summary>
        /// Same conversion for slot 1.
        /// </summary>
        public string OriginalZone2
        {
            get
            {
                if (ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.zone_num[1] == 0xFF) return Language.NotUse;
                else return ((byte)(ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.zone_num[1] + 1)).ToString();
            }
        }

        public bool IsChangedZone3
        {
            get
            {
                return !Zone3.Equals(OriginalZone3);
            }
        }

        /// <summary>
        /// Same conversion for slot 2.
        /// </summary>
        public string OriginalZone3
        {
            get
            {
                if (ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.zone_num[2] == 0xFF) return Language.NotUse;
                else return ((byte)(ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.zone_num[2] + 1)).ToString();
            }
        }

        public bool IsChangedZone4
        {
            get
            {
                return !Zone4.Equals(OriginalZone4);
            }
        }

        /// <summary>
        /// Same conversion for slot 3.
        /// </summary>
        public string OriginalZone4
        {
            get
            {
                if (ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.zone_num[3] == 0xFF) return Language.NotUse;
                else return ((byte)(ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.zone_num[3] + 1)).ToString();
            }
        }

        #endregion Zone1

        #region Group1_16

        public bool IsChangedGroup1
        {
            get
            {
                return !Group1.Equals(OriginalGroup1);
            }
        }

        public bool OriginalGroup1
        {
            get
            {
                // Original group bits use the same layout as GetGroupValue: GroupN tests bit N-1
                // of group_mask.
                return 0 < (ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (1 << 0));
            }
        }

        public bool IsChangedGroup2
        {
            get
            {
                return !Group2.Equals(OriginalGroup2);
            }
        }

        public bool OriginalGroup2
        {
            get
            {
                return 0 < (ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (1 << 1));
            }
        }

        public bool IsChangedGroup3
        {
            get
            {
                return !Group3.Equals(OriginalGroup3);
            }
        }

        public bool OriginalGroup3
        {
            get
            {
                return 0 < (ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (1 << 2));
            }
        }

        public bool IsChangedGroup4
        {
            get
            {
                return !Group4.Equals(OriginalGroup4);
            }
        }

        public bool OriginalGroup4
        {
            get
            {
                return 0 < (ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (1 << 3));
            }
        }

        public bool IsChangedGroup5
        {
            get
            {
                return !Group5.Equals(OriginalGroup5);
            }
        }

        public bool OriginalGroup5
        {
            get
            {
                return 0 < (ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (1 << 4));
            }
        }

        public bool IsChangedGroup6
        {
            get
            {
                return !Group6.Equals(OriginalGroup6);
            }
        }

        public bool OriginalGroup6
        {
            get
            {
                return 0 < (ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (1 << 5));
            }
        }

        public bool IsChangedGroup7
        {
            get
            {
                return !Group7.Equals(OriginalGroup7);
            }
        }

        public bool OriginalGroup7
        {
            get
            {
                return 0 < (ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (1 << 6));
            }
        }

        public bool IsChangedGroup8
        {
            get
            {
                return !Group8.Equals(OriginalGroup8);
            }
        }

        public bool OriginalGroup8
        {
            get
            {
                return 0 < (ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (1 << 7));
            }
        }

        public bool IsChangedGroup9
        {
            get
            {
                return !Group9.Equals(OriginalGroup9);
            }
        }

        public bool OriginalGroup9
        {
            get
            {
                return 0 < (ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (1 << 8));
            }
        }

        public bool IsChangedGroup10
        {
            get
            {
                return !Group10.Equals(OriginalGroup10);
            }
        }

        public bool OriginalGroup10
        {
            get
            {
                return 0 < (ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (1 << 9));
            }
        }

        public bool IsChangedGroup11
        {
            get
            {
                return !Group11.Equals(OriginalGroup11);
            }
        }

        public bool OriginalGroup11
        {
            get
            {
                return 0 < (ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (1 << 10));
            }
        }

        public bool IsChangedGroup12
        {
            get
            {
                return !Group12.Equals(OriginalGroup12);
            }
        }

        public bool OriginalGroup12
        {
            get
            {
                return 0 < (ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (1 << 11));
            }
        }

        public bool IsChangedGroup13
        {
            get
            {
                return !Group13.Equals(OriginalGroup13);
            }
        }

        public bool OriginalGroup13
        {
            get
            {
                return 0 < (ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (1 << 12));
            }
        }

        public bool IsChangedGroup14
        {
            get
            {
                return !Group14.Equals(OriginalGroup14);
            }
        }

        public bool OriginalGroup14
        {
            get
            {
                return 0 < (ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (1 << 13));
            }
        }

        public bool IsChangedGroup15
        {
            get
            {
                return !Group15.Equals(OriginalGroup15);
            }
        }

        public bool OriginalGroup15
        {
            get
            {
                return 0 < (ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (1 << 14));
            }
        }

        public bool IsChangedGroup16
        {
            get
            {
                return !Group16.Equals(OriginalGroup16);
            }
        }

        public bool OriginalGroup16
        {
            get
            {
                return 0 < (ConfigProxyOrig.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (1 << 15));
            }
        }

        #endregion Group1_16

        public override void Update()
        {
            // Refreshes this object's bindings, then runs the base update.
            UpdateBinding(this);
            base.Update();
        }

        /// <summary>
        /// Tests bit groupNumber of the 16-bit group_mask; groupNumber 0 to 15 covers it, so 9
        /// tests 0x0200.
        /// </summary>
        private bool GetGroupValue(int groupNumber)
        {
            return 0 < (ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (ushort)(1 << groupNumber));
        }

        /// <summary>
        /// Sets or clears one bit of group_mask. The clear mask is the complement truncated to 16
        /// bits, so groupNumber 3 ANDs with 0xFFF7. It raises no notification; the Group properties
        /// raise their IsChanged names themselves.
        /// </summary>
        public void SetGroupValue(ushort groupNumber, bool value)
        {
            if (value)
            {
                ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings.group_mask |= (ushort)(1 << groupNumber);
            }
            else
            {
                ConfigProxy.Configuration.DozorConf[_number].cameraEventSettings.group_mask &= (ushort)~(1 << groupNumber);
            }
        }
        
        protected override void ChangeImagePath()
        {
            // Sets the icon from the current Enabled bit; called by the constructor and after
            // every Enabled change.
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }

        /// <summary>
        /// Validation indexer for IDataErrorInfo. Only the PhotoAmount and CameraMemoryStorage
        /// names are checked, and any other name gives null. For either name, the photo amount must
        /// not exceed the memory value: photos 5 with memory 3 give NumberOfPicturesMemoryFrames.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = null;
                if (columnName == "PhotoAmount" || columnName == "CameraMemoryStorage")
                {
                    // The greater-than-zero rule applies only to PhotoAmount and returns at once,
                    // skipping the memory comparison; a stored 0 gives
                    // NumberOfPicturesGreaterThan0.
                    if (columnName == "PhotoAmount" && !(int.Parse(PhotoAmount) > 0)) return Language.NumberOfPicturesGreaterThan0;
                    if (int.Parse(PhotoAmount) > int.Parse(CameraMemoryStorage))
                        result = Language.NumberOfPicturesMemoryFrames;
                }

                return result;
            }
        }

        public string Error
        {
            get
            {
                // Passes an empty name, which matches neither checked column, so the object-level
                // error is null.
                return this[""];
            }
        }
    }
}
