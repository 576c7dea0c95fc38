/*
 * Exposes one camera entry of the patrol configuration as bindable properties. The entry is picked
 * by _number, and every property reads and writes the shared DozorConf array directly through the
 * model proxy. Bit 0 of CameraSettings enables the camera and bit 1 selects the higher resolution.
 * Bits 0–15 of the group mask stand for Group1 to Group16, while event flags and zone numbers go
 * through CameraEventSettingsHelper. Each editable setter except Number writes the live
 * configuration and raises its IsChanged name, which compares the live value with the same field
 * of the original configuration. The photo and memory lists share a budget of 16 across four
 * entries, and the IDataErrorInfo indexer checks the photo count against the camera memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11M.Model;
using NorbeRex.Lun11M.Model.Enums;
using Languages;
using NorbeRex.Lun11M.Helpers;
using NorbeRex.Lun11.ViewModel;

namespace NorbeRex.Lun11M.ViewModel
{
    /// <summary>
    /// Класс камеры в настройках дозора
    /// </summary>
    public class Lun11MDozorCameraViewModel : Lun11MDozorViewModel,System.ComponentModel.IDataErrorInfo
    {
        /// <summary>
        /// Разрешение камеры
        /// </summary>
        public static readonly Dictionary<ResolutionEnum, String> ResolutionTypes =
            new Dictionary<ResolutionEnum, String>
            {
                {ResolutionEnum.r_360X288, Language.Resolution360x288},
                {ResolutionEnum.r_720X576, Language.Resolution720x576},
            };

        /// <summary>
        /// Index into DozorConf that picks which camera entry every property of this view model
        /// reads and writes. The list getters iterate entries 0 to 3, and the constructor allocates
        /// four entries when none exist, so the value is expected to be 0 to 3.
        /// </summary>
        private Int32 _number;

        /// <summary>
        /// Конструктор
        /// </summary>
        public Lun11MDozorCameraViewModel(BaseLun11ConfigurationProxy model, Int32 number)
            : base(model)
        {
            //Если конфигурация пустая
            if (lun11ConfigurationProxy.Configuration.DozorConf == null)
                lun11ConfigurationProxy.Configuration.DozorConf = new Lun11MDozorConfig[4];
            // The index is stored before the zone check below because that check already
            // dereferences DozorConf[_number]; a number outside the array throws
            // IndexOutOfRangeException here.
            _number = number;
            // Four zeroed bytes are allocated, one per Zone1 to Zone4 slot, so the zone getters
            // and setters have an array to index with 0 to 3.
            if (lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings.zone_num == null)
                lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings.zone_num = new Byte[4];

            //Заполняем набор номеров зон
            ZonesNumbers = new List<String>(Enumerable.Range(1, 192).Select(x => x.ToString()));
            // The "not used" entry goes at index 0, ahead of the strings "1" to "192", giving 193
            // choices in all.
            ZonesNumbers.Insert(0, Language.NotUse);
            Number = number;

            //Выбираем иконку
            ChangeImagePath();

            //Список типов разрешения камер
            Types = new List<string>(ResolutionTypes.Values);

            // Called only after the index, the zone array, the icon and the type list are all in
            // place, so anything reacting to the update sees a complete view model.
            RaiseUpdated();
        }

        /// <summary>
        /// Типы разрешения камер
        /// </summary>
        public List<String> Types { get; set; }

        /// <summary>
        /// The as-cast yields null when the model passed to the constructor is not a
        /// Lun11MConfigurationProxy, and every member that touches the configuration then throws
        /// NullReferenceException, so callers must pass that derived type.
        /// </summary>
        private Lun11MConfigurationProxy lun11ConfigurationProxy => _model as Lun11MConfigurationProxy;

        /// <summary>
        /// Включить
        /// </summary>
        public Boolean Enabled
        {
            // Enabled when bit 0 of CameraSettings is set; for example, 0x03 and 0x01 are both
            // enabled and 0x02 is not.
            get
            { return (lun11ConfigurationProxy.Configuration.DozorConf[_number].CameraSettings & 0x1) == 1; }
            set
            {
                // Setting the bit also turns on the global DozorEnable flag, so enabling any one
                // camera enables patrol as a whole. Clearing the bit leaves that global flag
                // unchanged.
                if (value)
                {
                    lun11ConfigurationProxy.Configuration.DozorConf[_number].CameraSettings |= 0x1;
                    lun11ConfigurationProxy.Configuration.DozorEnable = 1;
                }
                else
                {
                    // The 0xfe mask clears only bit 0 and keeps the resolution bit; for example,
                    // 0x03 becomes 0x02, so the camera stays at 720x576 while disabled.
                    lun11ConfigurationProxy.Configuration.DozorConf[_number].CameraSettings &= 0xfe;
                }
                // The icon, the update notification and the change flag are refreshed after the
                // bit is written, so they all reflect the new state.
                ChangeImagePath();
                RaiseUpdated();
                OnPropertyChanged("IsChangedEnabled");
            }
        }
        
        /// <summary>
        /// Разрешение
        /// </summary>
        public String Resolution
        {
            get
            {
                String result;
                // Bit 1 of CameraSettings picks the resolution: set means 720x576 and clear means
                // 360x288; for example, 0x03 gives 720x576 and 0x01 gives 360x288.
                var resolution = ((lun11ConfigurationProxy.Configuration.DozorConf[_number].CameraSettings & 0x2) == 0x2) ? ResolutionEnum.r_720X576 : ResolutionEnum.r_360X288;
                // Both enum values are in ResolutionTypes, so the fallback to the 360x288 text
                // only applies if the dictionary is changed.
                if (!ResolutionTypes.TryGetValue(resolution, out result))
                    result = Language.Resolution360x288;
                return result;
            }
            set
            {
                // The display string is turned back into an enum key, and only r_720X576 sets bit
                // 1. Any other result clears it, so the lower resolution is the default for
                // unmatched text.
                var resolution = ResolutionTypes.FindKeyByValue(value);
                if (resolution == ResolutionEnum.r_720X576)
                {
                    lun11ConfigurationProxy.Configuration.DozorConf[_number].CameraSettings |= 0x2;
                }
                else
                {
                    // The 0xfd mask clears bit 1 and keeps the enable bit; for example, 0x03
                    // becomes 0x01.
                    lun11ConfigurationProxy.Configuration.DozorConf[_number].CameraSettings &= 0xfd;
                }
                OnPropertyChanged("IsChangedResolution");
            }
        }

        /// <summary>
        /// Номер
        /// </summary>
        public Int32 Number
        {
            get
            {
                return _number;
            }
            set
            {
                // Changing the index retargets every property to another DozorConf entry, but no
                // change notification is raised here, so bound views keep showing the old values
                // until they are refreshed.
                _number = value;
            }
        }

        /// <summary>
        /// Тайм-аут фотографирования (сек)
        /// </summary>
        public Byte TimerDoPhoto
        {
            get
            { return lun11ConfigurationProxy.Configuration.DozorConf[_number].timer_do_photo; }
            set
            {
                // The byte is stored as given, with no range check in this setter.
                lun11ConfigurationProxy.Configuration.DozorConf[_number].timer_do_photo = value;
                OnPropertyChanged("IsChangedTimerDoPhoto");
            }
        }

        /// <summary>
        /// Количество фотографий за выход на связь
        /// </summary>
        public String PhotoAmount
        {
            get
            { return lun11ConfigurationProxy.Configuration.DozorConf[_number].amount_photo.ToString(); }
            set
            {
                // Convert.ToByte accepts only digits in the 0–255 range; other text throws
                // FormatException or OverflowException, and a null string gives 0.
                lun11ConfigurationProxy.Configuration.DozorConf[_number].amount_photo = Convert.ToByte(value);
                OnPropertyChanged("IsChangedPhotoAmount");
            }
        }

        /// <summary>
        /// Объём памяти на камере (кадров)
        /// </summary>
        public String CameraMemoryStorage
        {
            get
            { return lun11ConfigurationProxy.Configuration.DozorConf[_number].memory_on_camera.ToString(); }
            set
            {
                lun11ConfigurationProxy.Configuration.DozorConf[_number].memory_on_camera = Convert.ToByte(value);
                // Reassigning the amount to itself re-parses the stored text and raises
                // IsChangedPhotoAmount. Together with the PhotoAmount notification below, this
                // lets bindings and the error indexer recheck the amount against the new memory
                // size.
                PhotoAmount = PhotoAmount;
                OnPropertyChanged("IsChangedCameraMemoryStorage");
                OnPropertyChanged("PhotoAmount");
            }
        }

        /// <summary>
        /// Тревога по зоне
        /// </summary>
        public Boolean ZoneAlarm
        {

            get
            {
                // The event flag for zone alarms is read through the helper from this entry's
                // cameraEventSettings. The four group flags below follow the same pattern with
                // their own EventsSettings value.
                return
                    CameraEventSettingsHelper.
                        GetCameraGroupState(lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings, EventsSettings.ZonesAlarm);
            }
            set
            {
                // The settings are passed by ref so that the helper's change to the flag lands in
                // the configuration entry itself.
                CameraEventSettingsHelper.
                    SetCameraGroupState(ref
                        lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings, EventsSettings.ZonesAlarm, value);
                OnPropertyChanged("IsChangedZoneAlarm");
            }
        }

        /// <summary>
        /// Тревога по группе
        /// </summary>
        public Boolean GroupAlarm
        {
            get
            {
                return
                    CameraEventSettingsHelper.
                        GetCameraGroupState(lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings, EventsSettings.GroupsAlarm);
            }
            set
            {
                CameraEventSettingsHelper.
                    SetCameraGroupState(ref
                        lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings, EventsSettings.GroupsAlarm, value);
                OnPropertyChanged("IsChangedGroupAlarm");
            }
        }
        /// <summary>
        /// Постановка на охрану по группе
        /// </summary>
        public Boolean GroupArmed
        {
            get
            {
                return
                    CameraEventSettingsHelper.
                        GetCameraGroupState(lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings, EventsSettings.GroupsArm);
            }
            set
            {
                CameraEventSettingsHelper.
                    SetCameraGroupState(ref
                        lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings, EventsSettings.GroupsArm, value);
                OnPropertyChanged("IsChangedGroupArmed");
            }
        }
        /// <summary>
        /// Снятие с охраны по группе
        /// </summary>
        public Boolean GroupOpen
        {
            get
            {
                return
                    CameraEventSettingsHelper.
                        GetCameraGroupState(lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings, EventsSettings.GroupsDisarm);
            }
            set
            {
                CameraEventSettingsHelper.
                    SetCameraGroupState(ref
                        lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings, EventsSettings.GroupsDisarm, value);
                OnPropertyChanged("IsChangedGroupOpen");
            }
        }
        /// <summary>
        /// Пожар по группе
        /// </summary>
        public Boolean GroupFire
        {
            get
            {
                return
                    CameraEventSettingsHelper.
                        GetCameraGroupState(lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings, EventsSettings.GroupsFire);
            }
            set
            {
                CameraEventSettingsHelper.
                    SetCameraGroupState(ref
                        lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings, EventsSettings.GroupsFire, value);
                OnPropertyChanged("IsChangedGroupFire");
            }
        }

        /// <summary>
        /// Zone1 to Zone4 map to zone_num slots 0 to 3 and are exchanged as display strings from
        /// the same set as ZonesNumbers.
        /// </summary>
        public String Zone1
        {
            get
            {
                return CameraEventSettingsHelper.getZone(lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings, 0);
            }
            set
            {
                // No ref is used here; the helper works on the zone_num array, which the
                // constructor guarantees is allocated.
                CameraEventSettingsHelper.setZone(lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings, 0, value);
                OnPropertyChanged("IsChangedZone1");
            }
        }
        public String Zone2
        {
            get
            {
                return CameraEventSettingsHelper.getZone(lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings, 1);
            }
            set
            {
                CameraEventSettingsHelper.setZone(lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings, 1, value);
                OnPropertyChanged("IsChangedZone2");
            }
        }
        public String Zone3
        {
            get
            {
                return CameraEventSettingsHelper.getZone(lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings, 2);
            }
            set
            {
                CameraEventSettingsHelper.setZone(lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings, 2, value);
                OnPropertyChanged("IsChangedZone3");
            }
        }
        public String Zone4
        {
            get
            {
                return CameraEventSettingsHelper.getZone(lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings, 3);
            }
            set
            {
                CameraEventSettingsHelper.setZone(lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings, 3, value);
                OnPropertyChanged("IsChangedZone4");
            }
        }
        /// <summary>
        /// Group1 to Group16 map to bits 0 to 15 of group_mask; for example, a mask of 0x0005 makes
        /// Group1 and Group3 true and the rest false.
        /// </summary>
        public Boolean Group1
        {
            get
            {
                return GetGroupValue(0);
            }
            set
            {
                SetGroupValue(0, value);
                OnPropertyChanged("IsChangedGroup1"); ;
            }
        }
        public Boolean Group2
        {
            get
            {
                return GetGroupValue(1);
            }
            set
            {
                SetGroupValue(1, value);
                OnPropertyChanged("IsChangedGroup2"); ;
            }
        }
        public Boolean Group3
        {
            get
            {
                return GetGroupValue(2);
            }
            set
            {
                SetGroupValue(2, value);
                OnPropertyChanged("IsChangedGroup3"); ;
            }
        }
        public Boolean Group4
        {
            get
            {
                return GetGroupValue(3);
            }
            set
            {
                SetGroupValue(3, value);
                OnPropertyChanged("IsChangedGroup4"); ;
            }
        }
        public Boolean Group5
        {
            get
            {
                return GetGroupValue(4);
            }
            set
            {
                SetGroupValue(4, value);
                OnPropertyChanged("IsChangedGroup5"); ;
            }
        }
        public Boolean Group6
        {
            get
            {
                return GetGroupValue(5);
            }
            set
            {
                SetGroupValue(5, value);
                OnPropertyChanged("IsChangedGroup6"); ;
            }
        }
        public Boolean Group7
        {
            get
            {
                return GetGroupValue(6);
            }
            set
            {
                SetGroupValue(6, value);
                OnPropertyChanged("IsChangedGroup7"); ;
            }
        }
        public Boolean Group8
        {
            get
            {
                return GetGroupValue(7);
            }
            set
            {
                SetGroupValue(7, value);
                OnPropertyChanged("IsChangedGroup8"); ;
            }
        }

        public Boolean Group9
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

        public Boolean Group10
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

        public Boolean Group11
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

        public Boolean Group12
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

        public Boolean Group13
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

        public Boolean Group14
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

        public Boolean Group15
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

        public Boolean Group16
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
        /// Номера зон для дозора
        /// </summary>
        public List<string> ZonesNumbers { get; set; }

        /// <summary>
        /// Объём памяти, занимаемой фотографиями
        /// </summary>
        public List<string> CameraMemoryStorageList
        {
            get
            {
                // Sixteen is the total frame budget shared by all four camera entries. The slots
                // of the other entries are subtracted from it, and the entry being edited is
                // skipped so that its own current value does not shrink its range.
                Int32 max = 16;
                for (var i = 0; i < 4; i++)
                {
                    if (i != _number)
                    {
                        // 0xff marks an entry with no value set, and such an entry takes nothing
                        // from the budget.
                        if (lun11ConfigurationProxy.Configuration.DozorConf[i].memory_on_camera != 0xff)
                        {
                            max -= lun11ConfigurationProxy.Configuration.DozorConf[i].memory_on_camera;
                        }
                    }
                }
                // When the other entries already use more than 16, the full range is offered again
                // rather than a negative count. For example, 4 + 5 + 0xff leaves 7 and lists "1"
                // to "7", while 10 + 10 + 0 gives -4, which resets to 16.
                if (max < 0)
                    max = 16;
 
                // When the others use exactly 16, max is 0 and Enumerable.Range(1, 0) yields an
                // empty list.
                return new List<String>(Enumerable.Range(1, max).Select(x => x.ToString()));
            }
        }

        /// <summary>
        /// Same budget rule as CameraMemoryStorageList, but applied to amount_photo. For example,
        /// other entries holding 3, 0xff and 2 leave 11, so the choices are "1" to "11".
        /// </summary>
        public List<string> PhotoAmountList
        {
            get 
            {
                Int32 max = 16;
                for (var i = 0; i < 4; i++)
                {
                    if (i != _number)
                    {
                        if (lun11ConfigurationProxy.Configuration.DozorConf[i].amount_photo != 0xff)
                        {
                            max -= lun11ConfigurationProxy.Configuration.DozorConf[i].amount_photo;
                        }
                    }
                }
                if (max < 0)
                    max = 16;
                return new List<String>(Enumerable.Range(1, max).Select(x => x.ToString()));
            }
        }
        public Boolean IsChangedEnabled
        {
            // Compares the live bit with OriginalEnabled, which reads the same bit from the
            // original configuration. Raising IsChangedEnabled after each write makes views re-run
            // this comparison.
            get { return !Enabled.Equals(OriginalEnabled); }
        }
        public Boolean IsChangedResolution
        {
            get { return !Resolution.Equals(OriginalResolution); }
        }


        /// <summary>
        /// The new modifier hides the base member of the same name, so code that holds this object
        /// as the base type reaches the base version instead. Writes are ignored because the value
        /// is always derived from the original configuration.
        /// </summary>
        public new String OriginalResolution
        {
            get
            {
                // The original proxy is decoded the same way as the live one, bit 1 and then the
                // dictionary, so the two strings can be compared with Equals.
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                String result;
                var resolution = ((model.Configuration.DozorConf[_number].CameraSettings & 0x2) == 0x2) ? ResolutionEnum.r_720X576 : ResolutionEnum.r_360X288;
                if (!ResolutionTypes.TryGetValue(resolution, out result))
                    result = Language.Resolution360x288;
                return result;
            }
            set
            {}
        }
        public new Boolean OriginalEnabled
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                // Yields false when the original proxy is not a Lun11MConfigurationProxy, rather
                // than throwing.
                return (model != null) && (model.Configuration.DozorConf[_number].CameraSettings & 0x1) == 1;
            }
            set
            { }
        }

        public Boolean IsChangedZoneAlarm
        {
            get { return !ZoneAlarm.Equals(OriginalZoneAlarm); }
        }
        public Boolean OriginalZoneAlarm
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                // The original zone-alarm flag is read through the same helper used for the live
                // value, from the original configuration's entry at the same index.
                return CameraEventSettingsHelper.
                        GetCameraGroupState(model.Configuration.DozorConf[_number].cameraEventSettings, EventsSettings.ZonesAlarm);
            }
            set
            { }
        }

        public Boolean IsChangedGroupAlarm
        {
            get { return !GroupAlarm.Equals(OriginalGroupAlarm); }
        }
        public Boolean OriginalGroupAlarm
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                // The group flags below are read as raw bits of SettingsEvent in the original
                // configuration, using the EventsSettings value as the mask. Any set bit of that
                // mask counts as true, and a missing original proxy gives false.
                return (model != null) && (model.Configuration.DozorConf[_number].cameraEventSettings.SettingsEvent & (Int32)EventsSettings.GroupsAlarm) > 0;
            }
            set
            { }
        }
        public Boolean IsChangedGroupArmed
        {
            get { return !GroupArmed.Equals(OriginalGroupArmed); }
        }
        public Boolean OriginalGroupArmed
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return (model != null) && (model.Configuration.DozorConf[_number].cameraEventSettings.SettingsEvent & (Int32)EventsSettings.GroupsArm) > 0;
            }
            set
            { }
        }
        public Boolean IsChangedGroupOpen
        {
            get { return !GroupOpen.Equals(OriginalGroupOpen); }
        }
        public Boolean OriginalGroupOpen
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return (model != null) &&
                       (model.Configuration.DozorConf[_number].cameraEventSettings.SettingsEvent & (Int32)EventsSettings.GroupsDisarm) > 0;
            }
            set
            { }
        }
        public Boolean IsChangedGroupFire
        {
            get { return !GroupFire.Equals(OriginalGroupFire); }
        }
        public Boolean OriginalGroupFire
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return (model != null) && (model.Configuration.DozorConf[_number].cameraEventSettings.SettingsEvent & (Int32)EventsSettings.GroupsFire) > 0;
            }
            set
            { }
        }

        public Boolean IsChangedTimerDoPhoto
        {
            get { return !TimerDoPhoto.Equals(OriginalTimerDoPhoto); }
        }
        /// <summary>
        /// The timer, photo amount and memory originals below return the raw field of the original
        /// entry, and the last two are formatted as text so they compare with the string
        /// properties.
        /// </summary>
        public new Byte OriginalTimerDoPhoto
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return model.Configuration.DozorConf[_number].timer_do_photo;
            }
            set
            { }
        }
        public Boolean IsChangedPhotoAmount
        {
            get { return !PhotoAmount.Equals(OriginalPhotoAmount); }
        }
        public new String OriginalPhotoAmount
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return model.Configuration.DozorConf[_number].amount_photo.ToString();
            }
            set
            { }
        }
        public Boolean IsChangedCameraMemoryStorage
        {
            get { return !CameraMemoryStorage.Equals(OriginalCameraMemoryStorage); }
        }
        public new String OriginalCameraMemoryStorage
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return model.Configuration.DozorConf[_number].memory_on_camera.ToString();
            }
            set
            { }
        }

        public Boolean IsChangedZone1
        {
            get { return !Zone1.Equals(OriginalZone1); }
        }
        /// <summary>
        /// No setter is declared, so this is read-only; it hides any base member of the same name
        /// for callers typed as this class.
        /// </summary>
        public new String OriginalZone1
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                // 0xff in the original zone slot is shown as the "not used" text, matching the
                // first entry of ZonesNumbers.
                if (model.Configuration.DozorConf[_number].cameraEventSettings.zone_num[0] == 0xff)
                   return Language.NotUse;
                // Stored zone numbers are zero-based and displayed one-based; for example, a
                // stored 0 becomes "1" and a stored 191 becomes "192". The Byte cast keeps the sum
                // in byte range, which is safe because 0xff has already been handled above.
                return ((Byte)(model.Configuration.DozorConf[_number].cameraEventSettings.zone_num[0] + 1)).ToString();
            }
        }
        public Boolean IsChangedZone2
        {
            get { return !Zone2.Equals(OriginalZone2); }
        }
        public new String OriginalZone2
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                if (model.Configuration.DozorConf[_number].cameraEventSettings.zone_num[1] == 0xff)
                    return Language.NotUse;
                        return ((Byte)(model.Configuration.DozorConf[_number].cameraEventSettings.zone_num[1] + 1)).ToString();
            }
        }
        public Boolean IsChangedZone3
        {
            get { return !Zone3.Equals(OriginalZone3); }
        }
        public new String OriginalZone3
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                if (model.Configuration.DozorConf[_number].cameraEventSettings.zone_num[2] == 0xff)
                    return Language.NotUse;
                return ((Byte)(model.Configuration.DozorConf[_number].cameraEventSettings.zone_num[2] + 1)).ToString();
            }
        }
        public Boolean IsChangedZone4
        {
            get { return !Zone4.Equals(OriginalZone4); }
        }
        public new String OriginalZone4
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                if (model.Configuration.DozorConf[_number].cameraEventSettings.zone_num[3] == 0xff)
                    return Language.NotUse;
                return ((Byte)(model.Configuration.DozorConf[_number].cameraEventSettings.zone_num[3] + 1)).ToString();
            }
        }
        /// <summary>
        /// Each IsChangedGroupN compares the live bit from GetGroupValue with the original bit
        /// tested through the matching GroupMaskEnum mask.
        /// </summary>
        public Boolean IsChangedGroup1
        {
            get { return !Group1.Equals(OriginalGroup1); }
        }
        public new Boolean OriginalGroup1
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                // Any nonzero result of the mask test counts as set.
                return (0 < (model.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (Int32)GroupMaskEnum.GroupsMask1));
            }
            set
            { }
        }
        public Boolean IsChangedGroup2
        {
            get { return !Group2.Equals(OriginalGroup2); }
        }
        public new Boolean OriginalGroup2
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return (0 < (model.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (Int32)GroupMaskEnum.GroupsMask2));
            }
            set
            { }
        }
        public Boolean IsChangedGroup3
        {
            get { return !Group3.Equals(OriginalGroup3); }
        }
        public new Boolean OriginalGroup3
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return (0 < (model.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (Int32)GroupMaskEnum.GroupsMask3));
            }
            set
            { }
        }
        public Boolean IsChangedGroup4
        {
            get { return !Group4.Equals(OriginalGroup4); }
        }
        public new Boolean OriginalGroup4
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return (0 < (model.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (Int32)GroupMaskEnum.GroupsMask4));
            }
            set
            { }
        }
        public Boolean IsChangedGroup5
        {
            get { return !Group5.Equals(OriginalGroup5); }
        }
        public new Boolean OriginalGroup5
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return (0 < (model.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (Int32)GroupMaskEnum.GroupsMask5));
            }
            set
            { }
        }
        public Boolean IsChangedGroup6
        {
            get { return !Group6.Equals(OriginalGroup6); }
        }
        public new Boolean OriginalGroup6
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return (0 < (model.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (Int32)GroupMaskEnum.GroupsMask6));
            }
            set
            { }
        }
        public Boolean IsChangedGroup7
        {
            get { return !Group7.Equals(OriginalGroup7); }
        }
        public new Boolean OriginalGroup7
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return (0 < (model.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (Int32)GroupMaskEnum.GroupsMask7));
            }
            set
            { }
        }
        public Boolean IsChangedGroup8
        {
            get { return !Group8.Equals(OriginalGroup8); }
        }
        public new Boolean OriginalGroup8
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return (0 < (model.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (Int32)GroupMaskEnum.GroupsMask8));
            }
            set
            { }
        }
        public Boolean IsChangedGroup9
        {
            get { return !Group9.Equals(OriginalGroup9); }
        }
        public new Boolean OriginalGroup9
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return (0 < (model.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (Int32)GroupMaskEnum.GroupsMask9));
            }
            set
            { }
        }
        public Boolean IsChangedGroup10
        {
            get { return !Group10.Equals(OriginalGroup10); }
        }
        public new Boolean OriginalGroup10
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return (0 < (model.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (Int32)GroupMaskEnum.GroupsMask10));
            }
            set
            { }
        }
        public Boolean IsChangedGroup11
        {
            get { return !Group11.Equals(OriginalGroup11); }
        }
        public new Boolean OriginalGroup11
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return (0 < (model.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (Int32)GroupMaskEnum.GroupsMask11 ));
            }
            set
            { }
        }
        public Boolean IsChangedGroup12
        {
            get { return !Group12.Equals(OriginalGroup12); }
        }
        public new Boolean OriginalGroup12
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return (0 < (model.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (Int32)GroupMaskEnum.GroupsMask12));
            }
            set
            { }
        }
        public Boolean IsChangedGroup13
        {
            get { return !Group13.Equals(OriginalGroup13); }
        }
        public new Boolean OriginalGroup13
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return (0 < (model.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (Int32)GroupMaskEnum.GroupsMask13));
            }
            set
            { }
        }
        public Boolean IsChangedGroup14
        {
            get { return !Group14.Equals(OriginalGroup14); }
        }
        public new Boolean OriginalGroup14
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return (0 < (model.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (Int32)GroupMaskEnum.GroupsMask14 ));
            }
            set
            { }
        }
        public Boolean IsChangedGroup15
        {
            get { return !Group15.Equals(OriginalGroup15); }
        }
        public new Boolean OriginalGroup15
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return (0 < (model.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (Int32)GroupMaskEnum.GroupsMask15 ));
            }
            set
            { }
        }
        public Boolean IsChangedGroup16
        {
            get { return !Group16.Equals(OriginalGroup16); }
        }
        public new Boolean OriginalGroup16
        {
            get
            {
                var model = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return (0 < (model.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (Int32)GroupMaskEnum.GroupsMask16));
            }
            set
            { }
        } 

        /// <summary>
        /// Обновляет событие
        /// </summary>
        public override void Update()
        {
            // This instance's bindings are refreshed before the base update runs.
            UpdateBinding(this);
            base.Update();
        }

        /// <summary>
        /// Tests bit groupNumber of the live group mask, with Group1 passing 0. For example, a mask
        /// of 0x0100 with groupNumber 8 gives true, which is Group9.
        /// </summary>
        private Boolean GetGroupValue(Int32 groupNumber)
        {
            return 0 < (lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings.group_mask & (0x1 << groupNumber));
        }

        /// <summary>
        /// The Group properties pass int constants 0 to 15, which convert implicitly to UInt16.
        /// Values of 16 or more shift past the 16-bit mask and leave it unchanged when setting.
        /// </summary>
        public void SetGroupValue(UInt16 groupNumber, Boolean value)
        {
            if (value)
            {
                // OR-ing in the single bit sets that group and leaves the others alone; for
                // example, a mask of 0x0001 with groupNumber 2 becomes 0x0005.
                lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings.group_mask |= (UInt16)(0x1 << groupNumber);
            }
            else
            {
                // The complement of the single bit is cast back to 16 bits and AND-ed in to clear
                // only that group. For example, groupNumber 3 gives the mask 0xFFF7, so 0x000F
                // becomes 0x0007.
                lun11ConfigurationProxy.Configuration.DozorConf[_number].cameraEventSettings.group_mask &= (UInt16)~(0x1 << groupNumber);
            }
        }


        #region BaseLun11DozorViewModel Members

        /// <summary>
        /// Picks the green icon for an enabled camera and the red one otherwise. It runs from the
        /// constructor and from the Enabled setter, so the icon follows bit 0.
        /// </summary>
        protected override void ChangeImagePath()
        {
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }

        /// <summary>
        /// IDataErrorInfo column check. Only PhotoAmount and CameraMemoryStorage are validated, and
        /// every other name yields null, meaning no error.
        /// </summary>
        public string this[string columnName]
        {
            get 
            {
                string result = null;
                // Both fields are parsed from the byte text produced by their getters, so
                // int.Parse sees digits only.
                if (columnName == "PhotoAmount" || columnName == "CameraMemoryStorage")
                {
                    // A zero photo count is reported only on the PhotoAmount column and returns
                    // early, before the memory comparison.
                    if (columnName == "PhotoAmount" && !(int.Parse(this.PhotoAmount) > 0))
                        return Language.NumberOfPicturesGreaterThan0;
                    // The count-versus-memory rule is reported on both columns, so either field
                    // shows the error. For example, 5 photos with 3 frames of memory gives the
                    // NumberOfPicturesMemoryFrames message.
                    if (int.Parse(this.PhotoAmount) > int.Parse(this.CameraMemoryStorage))
                        result = Language.NumberOfPicturesMemoryFrames;         
                }            
                return result;
            }
        }

        /// <summary>
        /// Passes an empty column name, which matches neither checked name, so the object-level
        /// error is always null.
        /// </summary>
        public string Error
        {
            get { return this[""]; }
        }

        #endregion

    }
}
