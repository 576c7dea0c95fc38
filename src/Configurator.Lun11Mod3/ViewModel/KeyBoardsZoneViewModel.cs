/*
 * Extends the zone view model for keyboard zones. It adds the ArmingTroughPassage zone type and
 * limits the zone types offered according to the type of the zone's group. It also edits the
 * zone's SMS text and door-bell flag in the configuration proxy. Moving the zone into a General
 * group forces its zone type to Unused. As elsewhere, each edited value has an Original twin read
 * from the original proxy and an IsChanged flag comparing the two.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeRex.Lun11Mod5.Model.Enums;
using NorbeRex.Lun11Mod3.Model;
using NorbeRex.SharedResources.Extensions;
using Languages;

namespace NorbeRex.Lun11Mod3.ViewModel
{
    public class KeyBoardsZoneViewModel : Zone11ViewModel
    {
        /// <summary>
        /// прокси с текущей конфигурацией
        /// </summary>
        private Lun11M3ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11M3ConfigurationProxy; }
        }

        /// <summary>
        /// прокси с оригинальной конфигурацией
        /// </summary>
        private Lun11M3ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy; }
        }          

        public KeyBoardsZoneViewModel(BaseLun11M3ConfigurationProxy model, int number, bool isLun11M) : base(model, number, isLun11M)
        {
            // The extra type and its name are added together, and only when ZoneTypes does not yet
            // contain the key, which keeps ZoneTypes and _types in step.
            if (!ZoneTypes.ContainsKey(ZoneType.ArmingTroughPassage))
            {
                ZoneTypes.Add(ZoneType.ArmingTroughPassage, Language.ArmingTroughPassage);

                _types.Add(Language.ArmingTroughPassage);
            }            
        }

        public override byte Group
        {
            get { return base.Group; }
            set
            {
                // The old value is read before the base setter stores the new one, so the block
                // below runs only on a real change.
                var oldValue = base.Group;
                base.Group = value;

                if (oldValue != value)
                {                    
                    // value is a 1-based group number. A General group admits only the Unused zone
                    // type, so both the offered list and the stored type are reset to match.
                    if (ConfigProxy.Configuration.Groups[value - 1].GroupType == (byte) GroupType.General)
                    {
                        ZoneType zoneType = ZoneType.Unused;
                        FillLineTypeDependsOnZoneType(zoneType); //показать список возможных типов
                        SetZoneType(zoneType); //принудительно установить тип зоны "Не используется"
                        OnPropertyChanged("Type"); //вывод типа зоны в представлении
                    }
                    // Raised on every group change, because the offered types depend on the
                    // group's type.
                    OnPropertyChanged("Types");
                }
            }
        }

        #region Свойства шлейфов для приборов разных типов 

        /// <summary>
        /// получить доступные для текущей группы типы зон
        /// для общих групп доступен только тип "Не используется"
        /// для остальных групп не доступен пожарный тип
        /// </summary>
        public override List<string> Types
        {
            get
            {
                // Filters by display name: a zone in a General group is offered only NotUsed, and
                // a zone in any other group gets every name except the fire zone.
                int curGroup = Group;

                if (ConfigProxy.Configuration.Groups[curGroup - 1].GroupType == (byte) GroupType.General)
                {
                    return _types.Where(x => x == Language.NotUsed).ToList();
                }

                return _types.Where(x => x != Language.ZoneFire).ToList();
            }

            set { _types = value; }
        }
        #endregion

        #region Свойства касающиеся SMS

        /// <summary>
        /// текст sms для зоны
        /// </summary>
        public string TextSms
        {
            get
            {
                // A null text in the configuration is shown as an empty string. Because
                // OriginalTextSms does the same, IsChangedTextSms can call Equals safely and
                // treats null and empty as equal.
                string _text = ConfigProxy.Configuration.ZoneSms[Number - 1].txt;
                if (_text != null)
                    return _text;
                return string.Empty;
            }
            set
            {
                // The text is stored exactly as given, including null.
                ConfigProxy.Configuration.ZoneSms[Number - 1].txt = value;
                OnPropertyChanged("IsChangedTextSms");
            }
        }

        /// <summary>
        /// текст sms оригинальный
        /// </summary>

        public string OriginalTextSms
        {
            get
            {
                string _text = ConfigProxyOrig.Configuration.ZoneSms[Number - 1].txt;
                if (_text != null)
                    return _text;
                return string.Empty;
            }
        }

        /// <summary>
        /// измена ли смс в конфигурации
        /// </summary>

        public bool IsChangedTextSms
        {
            get { return !TextSms.Equals(OriginalTextSms); }
        }
        #endregion

        #region Свойства кнопки звонка
        /// <summary>
        /// состояние кнопки звонка
        /// </summary>
        public bool DoorBell
        {
            get
            {
                int zIndex = Number - 1;

                // For this zone's 0-based index, i selects the bit and j selects the element of
                // doorBellDisabled.
                int i = zIndex.zoneIndex32();
                int j = zIndex.zoneOffset32();

                // A set bit means the bell is disabled, so the property is true when the bit is
                // clear.
                return (ConfigProxy.Configuration.doorBellDisabled[j] & 1 << i) <= 0;
            }
            set
            {
                int zIndex = Number - 1;

                int i = zIndex.zoneIndex32();
                int j = zIndex.zoneOffset32();

                if (value)
                {
                    // true clears the bit (bell enabled) and false sets it.
                    ConfigProxy.Configuration.doorBellDisabled[j] &= ~((uint)1 << i);
                }
                else
                {
                    ConfigProxy.Configuration.doorBellDisabled[j] |= (uint)1 << i;
                }

                OnPropertyChanged("IsChangedDoorBell");
            }
        }

        /// <summary>
        /// состояние кнопки звонка изменено ли
        /// </summary>
        public bool IsChangedDoorBell
        {
            get { return !DoorBell.Equals(OriginalDoorBell); }
        }

        /// <summary>
        /// состояние кнопки звонка оригинальное
        /// </summary>
        public bool OriginalDoorBell
        {
            get
            {
                int zIndex = Number - 1;

                int i = zIndex.zoneIndex32();
                int j = zIndex.zoneOffset32();

                // The same bit test as DoorBell, written as a negated non-zero check, applied to
                // the original configuration.
                return !((ConfigProxyOrig.Configuration.doorBellDisabled[j] & 1 << i) != 0);
            }
        }
        #endregion
    }
}
