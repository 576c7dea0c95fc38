/*
 * Turns one zone's entries in the live configuration into editable properties. Each property reads
 * or writes index Number - 1 of the live configuration. Most also have an Original twin that reads
 * the snapshot from GetOriginalLunConfigurationProxy, and the IsChanged properties compare the
 * two. A zone whose group has GroupType 4 gets different behaviour: a filtered type list, push and
 * beep timers, and a possible reset to Unused when its group changes. Some getters replace the
 * erased value 65535 with a default, so reading a property can also change the configuration.
 */
namespace NorbeRex.Lun11Mod3.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    using NorbeRex.Lun11Mod3.Model;
    using NorbeRex.Lun11Mod5.Model.Enums;
    using NorbeRex.SharedResources;
    using NorbeRex.SharedResources.Extensions;

    using Enums = NorbeRex.Lun11Mod5.Model.Enums;
    using Language = Languages.Language;

    /// <summary>
    /// Вью-модель для 11-ОУ-1-1
    /// </summary>
    public class OwnZoneViewModel : Zone11ViewModel
    {
        /// <summary>
        /// The as cast yields null when the model is of another proxy type. QuickZoneDisable is the
        /// only member here that checks for that.
        /// </summary>
        private Lun11M3ConfigurationProxy ConfigProxy
        {
            get { return this._model as Lun11M3ConfigurationProxy; }
        }

        /// <summary>
        /// This is the snapshot that every Original property reads. It gives the IsChanged
        /// properties their reference values.
        /// </summary>
        private Lun11M3ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy; }
        }
        /// <summary>
        /// Конструктор для вью-модели
        /// </summary>
        /// <param name="model">модель данных ЛУН11</param>
        /// <param name="number">номер шлейфа</param>
        /// <param name="isLun11M">признак отображения Лун11Мод.3</param>
        public OwnZoneViewModel(BaseLun11M3ConfigurationProxy model, int number, bool isLun11M)
            : base(model, number, isLun11M)
        {
            // ZoneTypes is reached through the type name, so one map serves every instance. The
            // entry and its label in _types are added only while the key is absent, because
            // Dictionary.Add throws on a duplicate key.
            if (!Zone11ViewModel.ZoneTypes.ContainsKey(Enums.ZoneType.ArmingTroughPassage))
            {
                ZoneTypes.Add(Enums.ZoneType.ArmingTroughPassage, Language.ArmingTroughPassage);
                this._types.Add(Language.ArmingTroughPassage);
            }
        }

        /// <summary>
        /// Группа, к которой относится шлейф
        /// </summary>
        public override byte Group
        {
            get
            {
                return base.Group;
            }
            set
            {
                // An unchanged group skips both the type reset and the notifications.
                byte oldValue = Group;
                if (oldValue != value)
                {
                    base.Group = value;
                    // GrifZone reads Zones[Number - 1].Group from the configuration, so this test
                    // runs only after base.Group has been assigned. In a type-4 group a zone keeps
                    // only the three types that Types still lists there. Any other type first has
                    // its line settings refilled for Unused, and then becomes Unused.
                    if (GrifZone && Type != Language.ZoneAlarm && Type != Language.ZoneArmingEdge && Type != Language.NotUsed)
                    {
                        FillLineTypeDependsOnZoneType(ZoneType.Unused);
                        SetZoneType(ZoneType.Unused);
                    }
                    // Both values depend on the group, so the view refreshes the flag and re-reads
                    // a type list that may now be filtered.
                    OnPropertyChanged("GrifZone");
                    OnPropertyChanged("Types");
                }
            }
        }

        /// <summary>
        /// Быстрая загрузка выключена
        /// </summary>
        public bool QuickZoneDisable
        {
            get
            {
                // The zone's bit lies in the byte picked by zoneOffset8, at the position given by
                // zoneIndex8. The property is true when that bit is clear, and false when there is
                // no proxy.
                return ConfigProxy != null && !((ConfigProxy.Configuration.QuickZoneDisable[(Number - 1).zoneOffset8()] & (1 << ((Number - 1).zoneIndex8()))) > 0);
            }

            set
            {
                if (value)
                {
                    // The storage is inverted: true clears the bit and false sets it. With no
                    // proxy nothing is stored, but the change notice is still raised.
                    if (ConfigProxy != null) ConfigProxy.Configuration.QuickZoneDisable[(Number - 1).zoneOffset8()] &= (byte)~(1 << ((Number - 1).zoneIndex8()));
                }
                else
                {
                    if (ConfigProxy != null) ConfigProxy.Configuration.QuickZoneDisable[(Number - 1).zoneOffset8()] |= (byte)(1 << ((Number - 1).zoneIndex8()));
                }
                OnPropertyChanged("IsChangedQuickZoneDisable");
            }
        }

        /// <summary>
        /// признак, что зона принадлежит группе тампер
        /// </summary>
        public bool GrifZone
        {
            get
            {
                // Looks up the zone's group number in Groups and returns true only when that
                // group's GroupType is 4.
                Byte g = ConfigProxy.Configuration.Zones[Number - 1].Group;
                byte t = ConfigProxy.Configuration.Groups[g].GroupType;
                return t == 4;
            }
        }

        public override List<string> Types
        {
            get
            {
                // An ordinary zone gets the _types list object itself. A type-4 zone gets a new
                // list that keeps only ZoneAlarm, ZoneArmingEdge and NotUsed, in their existing
                // order.
                List<string> res = _types;
                if (!GrifZone) return res;
                else return new List<string>(res.Where(x => (x.ToString() == Language.ZoneAlarm) || (x.ToString() == Language.ZoneArmingEdge) || (x.ToString() == Language.NotUsed)).ToList());
            }
            set { _types = value; }
        }

        /// <summary>
        /// время до бипа до проигрышь или активации тревоги
        /// </summary>
        public string TimeToPush
        {
            get
            {
                // Ordinary zones show an empty string here and in OriginalTimeToPush, so
                // IsChangedTimeToPush stays false for them.
                if (!GrifZone) return string.Empty;
                else
                {
                    // The erased value 65535 is overwritten in the configuration with 43200
                    // seconds, so merely reading this property stores that default.
                    if (ConfigProxy.Configuration.GrifZoneSettings[Number - 1].TimeToPush == 65535)
                    {
                        ConfigProxy.Configuration.GrifZoneSettings[Number - 1].TimeToPush = 43200;
                    }
                    var t = TimeSpan.FromSeconds(ConfigProxy.Configuration.GrifZoneSettings[Number - 1].TimeToPush);
                    // The fields are not zero-padded. For example, 43200 s becomes "12:0:0" and
                    // 3725 s becomes "1:2:5".
                    return (t.Hours.ToString() + ":" + t.Minutes.ToString() + ":" + t.Seconds.ToString());
                }
            }
            set
            {
                try
                {
                    DateTime res = DateTime.Parse(value, System.Globalization.CultureInfo.InvariantCulture,
                                                    System.Globalization.DateTimeStyles.AdjustToUniversal);
                    // Seconds since midnight. For example, "1:2:5" parses to 01:02:05, which gives
                    // 3600 + 120 + 5 = 3725.
                    int time = res.Hour * 3600 + res.Minute * 60 + res.Second;
                    // 65535 s is 18:12:15, so that time or any later one is refused. TimeToPush is
                    // then re-raised so the view shows the stored time again.
                    if (time >= UInt16.MaxValue)
                    {
                        OnPropertyChanged("TimeToPush");
                        return;
                    }
                    ConfigProxy.Configuration.GrifZoneSettings[Number - 1].TimeToPush = (UInt16)(time);
                    OnPropertyChanged("IsChangedTimeToPush");
                }
                catch (Exception ex)
                {
                    // Text that DateTime.Parse rejects ends up here. The stored value is kept and
                    // no change notice is raised.
                    Debug.Print(ex.Message);
                }
            }
        }

        public bool IsChangedTimeToPush
        {
            // The comparison is between formatted strings, and both sides are built with the same
            // formatting.
            get { return !this.TimeToPush.Equals(this.OriginalTimeToPush); }
        }

        public string OriginalTimeToPush
        {
            get
            {
                if (!GrifZone) return string.Empty;
                else
                {
                    // The snapshot gets the same 43200 default, so an entry that is erased on both
                    // sides does not count as changed.
                    if (ConfigProxyOrig.Configuration.GrifZoneSettings[Number - 1].TimeToPush == 65535)
                    {
                        ConfigProxyOrig.Configuration.GrifZoneSettings[Number - 1].TimeToPush = 43200;
                    }
                    var t = TimeSpan.FromSeconds(ConfigProxyOrig.Configuration.GrifZoneSettings[Number - 1].TimeToPush);
                    if (ConfigProxyOrig.Configuration.GrifZoneSettings[Number - 1].TimeToPush == 0xFF)
                        return "12:00:00";
                    else
                        return (t.Hours.ToString() + ":" + t.Minutes.ToString() + ":" + t.Seconds.ToString());
                }
            }
        }

        /// <summary>
        /// время до бипа до проигрышь или активации тревоги
        /// </summary>
        public UInt16 TimeToBeep
        {
            get
            {
                // Ordinary zones read 0. For a type-4 zone an erased 65535 is replaced in the
                // configuration by 300 before it is returned.
                if (!GrifZone) return 0;
                else
                {
                    if (ConfigProxy.Configuration.GrifZoneSettings[Number - 1].TimeToBeep == 65535)
                        ConfigProxy.Configuration.GrifZoneSettings[Number - 1].TimeToBeep = 300;
                    return ConfigProxy.Configuration.GrifZoneSettings[Number - 1].TimeToBeep;
                }
            }
            set
            {
                ConfigProxy.Configuration.GrifZoneSettings[Number - 1].TimeToBeep = value;
                OnPropertyChanged("IsChangedTimeToBeep");
            }

        }

        public bool IsChangedTimeToBeep
        {
            get { return !this.TimeToBeep.Equals(this.OriginalTimeToBeep); }
        }

        public UInt16 OriginalTimeToBeep
        {
            get
            {
                // The snapshot gets the same 300 default, so an entry erased on both sides
                // compares equal.
                if (ConfigProxyOrig.Configuration.GrifZoneSettings[Number - 1].TimeToBeep == 65535)
                    ConfigProxyOrig.Configuration.GrifZoneSettings[Number - 1].TimeToBeep = 300;
                return ConfigProxyOrig.Configuration.GrifZoneSettings[Number - 1].TimeToBeep;
            }
        }

        public bool IsChangedQuickZoneDisable
        {
            get { return !this.QuickZoneDisable.Equals(this.OriginalQuickZoneDisable); }
        }

        public bool OriginalQuickZoneDisable
        {
            get
            {
                return ConfigProxyOrig != null && !((ConfigProxyOrig.Configuration.QuickZoneDisable[(Number - 1).zoneOffset8()] & 1 << ((Number - 1).zoneIndex8())) > 0);
            }
        }

        /// <summary>
        /// Текст для SMS
        /// </summary>
        public string TextSms
        {
            get
            {
                var value = ConfigProxy.Configuration.ZoneSms[Number - 1].txt;
                // A null text reads as empty, which lets IsChangedTextSms call Equals without a
                // null check.
                return value ?? string.Empty;
            }
            set
            {
                ConfigProxy.Configuration.ZoneSms[Number - 1].txt = value;
                OnPropertyChanged("IsChangedTextSms");
            }
        }

        public string OriginalTextSms
        {
            get
            {
                var value = ConfigProxyOrig.Configuration.ZoneSms[Number - 1].txt;
                return value ?? string.Empty;
            }
        }

        public bool IsChangedTextSms
        {
            get { return !this.TextSms.Equals(this.OriginalTextSms); }
        }
    }
}
