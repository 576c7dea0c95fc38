/*
 * View model for one relay output of an MRV module, reading and writing entry _number of the
 * Mrv8Configurations array in the current configuration. The same entry in the original
 * configuration is read so the base class can compare old and new values. Type, zone and group
 * membership map to that entry's Type, Zone and GroupMask fields, while key fob siren
 * acknowledgement maps to bit Number - 1 of KeychAckPM_MRV8. For the OutSirenPM_M2 type,
 * _groupCheckedNumber tracks a single checked group, with 254 meaning none. Several getters raise
 * change notifications, so reading a value also refreshes the bound flags.
 */
using Languages;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11M.Model;
using System.Collections.Generic;
using System.Linq;

namespace NorbeRex.Lun11M.ViewModel
{
    /// <summary>
    /// Представление релейного выхода устройства Lun11M
    /// </summary>
    public class Lun11MMRVOutViewModel : Lun11MOutViewModel
    {
        #region Constructor
        /// <summary>
        /// Создает экземпляр <see cref="Lun11MMRVOutViewModel"/>.
        /// </summary>
        /// <param name="model">Модель устройства Lun11M</param>
        /// <param name="number">Номер выхода</param>
        public Lun11MMRVOutViewModel(BaseLun11ConfigurationProxy model, int number)
            : base(model, number)
        {
            // Offers every type name from m_OutTypes except those with keys 8 and 12, in the
            // dictionary's enumeration order.
            Types = new List<string>(m_OutTypes.Where(x => x.Key != 8 &&
                                                           x.Key != 12)
                                                .Select(x => x.Value).ToList());
        }
        #endregion

        #region ConfigurationProxy
        /// <summary>
        /// Доступ к <see cref="Lun11ConfigurationProxy"/>
        /// </summary>
        private Lun11ConfigurationProxy Lun11ConfigurationProxy { get { return _model as Lun11ConfigurationProxy; } }
        #endregion

        #region Mrv8Configurations
        /// <summary>
        /// Конфигурации выходов МРВ.
        /// </summary>
        private OutConfiguration[] MRVmrvOuts
        {
            get
            {
                // Yields null when the model is not a Lun11MConfigurationProxy; the getters treat
                // null as having no MRV data.
                var lunConfig = _model as Lun11MConfigurationProxy;
                return lunConfig != null ? lunConfig.Configuration.Mrv8Configurations : null;
            }
        }
        #endregion

        #region OriginalMrv8Configurations
        /// <summary>
        /// Конфигурации выходов МРВ.
        /// </summary>
        private OutConfiguration[] OriginalMRVmrvOuts
        {
            get
            {
                // Same lookup on the original configuration, feeding the GetOriginal methods and
                // OriginOutsAsSirenKeyFobAck.
                var lunConfig = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return lunConfig != null ? lunConfig.Configuration.Mrv8Configurations : null;
            }
        }
        #endregion

        #region Set group value
        /// <summary>
        /// Устанавливает значение группы.
        /// </summary>
        /// <param name="groupNumber">Номер группы</param>
        /// <param name="value">Новое значение</param>
        protected override void SetGroupValue(byte groupNumber, bool value)
        {
            if (value)
            {
                // Sets bit groupNumber of the 16-bit mask, e.g. group 3 ORs in 0x0008; for groups
                // 16 to 31 the ushort cast drops the bit, so the mask is unchanged.
                if (MRVmrvOuts != null) MRVmrvOuts[_number].GroupMask |= (ushort)(1 << groupNumber);
            }
            else
            {
                if (MRVmrvOuts != null)
                    MRVmrvOuts[_number].GroupMask &= (ushort)(~(1 << groupNumber));
            }

            // Siren bookkeeping: the first group touched while none is checked becomes the checked
            // one, and clearing that group returns to 254. Example: with 254, setting group 2
            // gives 2, and clearing group 2 gives 254 again. IsGroupCheckEnabled is assigned only
            // when another group is already checked, and it is then true.
            if (Type == Language.OutSirenPM_M2)
            {
                if (_groupCheckedNumber == 254) _groupCheckedNumber = groupNumber;
                if (_groupCheckedNumber == groupNumber && !value) _groupCheckedNumber = 254;
                if (_groupCheckedNumber != 254 && _groupCheckedNumber != groupNumber)
                    IsGroupCheckEnabled = _groupCheckedNumber != 254;
            }
            // Raised for every type so the view re-reads both flags after any group change.
            OnPropertyChanged("IsGroupCheckEnabled");
            OnPropertyChanged("GroupCheckedNumber");
        }
        #endregion

        #region Type
        /// <summary>
        /// Тип выхода
        /// </summary>
        public override string Type
        {
            get
            {
                // TryGetValue sets retVal to null when the stored type code is missing from
                // m_OutTypes, so the getter can return null rather than an empty string.
                var retVal = string.Empty;

                if (MRVmrvOuts != null)
                    m_OutTypes.TryGetValue(MRVmrvOuts[_number].Type, out retVal);
                var key = m_OutTypes.FindKeyByValue(retVal);
                // Each read recomputes the zone and group enable flags from the key and notifies,
                // so reading Type has side effects.
                GetZoneCkeckEnabled(key);
                GetGroupCkeckEnabled(key);
                OnPropertyChanged("IsZoneRepeater");
                OnPropertyChanged("IsGroupCheckEnabled");
                return retVal;
            }

            set
            {
                // The old name is read before the new key is stored, so the comparison below sees
                // the previous type.
                string oldType = string.Empty;
                if (MRVmrvOuts != null)
                    m_OutTypes.TryGetValue(MRVmrvOuts[_number].Type, out oldType);
                var key = m_OutTypes.FindKeyByValue(value);
                if (MRVmrvOuts != null) MRVmrvOuts[_number].Type = key;
                GetZoneCkeckEnabled(key);
                GetGroupCkeckEnabled(key);
                // Group membership is cleared when the new type disables group checking or when
                // the type actually changes.
                if (!IsGroupCheckEnabled || oldType != value)
                {
                    ResetGroups();
                }
                OnPropertyChanged("IsZoneRepeater");
                OnPropertyChanged("IsGroupCheckEnabled");
                OnPropertyChanged("IsChangedType");
                // Leaving the siren type clears the key fob acknowledgement bit and forgets the
                // checked group.
                if (value != Language.OutSirenPM_M2)
                {
                    OutsAsSirenKeyFobAck = false;
                    _groupCheckedNumber = 254;
                }
                OnPropertyChanged("OutsAsSirenKeyFobAck");
                OnPropertyChanged("OutsAsSirenKeyFobAckVisible");
                OnPropertyChanged("GroupCheckedNumber");
            }
        }
        #endregion

        #region Zone
        /// <summary>
        /// Номер зоны
        /// </summary>
        public override byte Zone
        {
            get
            {
                // Zones are stored zero-based and shown one-based: stored 0 displays as 1, and 0
                // means no MRV data.
                if (MRVmrvOuts != null)
                    return (byte)(MRVmrvOuts[_number].Zone + 1);
                return 0;
            }

            set
            {
                // Inverse of the getter: 1 is stored as 0, while 0 wraps to 255 through the byte
                // cast.
                MRVmrvOuts[_number].Zone = (byte)(value - 1);
            }
        }
        #endregion

        #region Get original ...
        /// <summary>
        /// Тип выхода.
        /// </summary>
        protected override string GetOriginalType()
        {
            string retVal = string.Empty;

            // Returns an empty string without an original configuration, or null when the original
            // code is not in m_OutTypes.
            if (OriginalMRVmrvOuts != null)
                m_OutTypes.TryGetValue(OriginalMRVmrvOuts[_number].Type, out retVal);
            return retVal;
        }

        /// <summary>
        /// Номер зоны.
        /// </summary>
        /// <returns>Номер зоны</returns>
        protected override string GetOriginalZoneNumber()
        {
            // Uses the same one-based conversion as Zone, or an empty string when there is no
            // original configuration.
            return OriginalMRVmrvOuts != null ? (OriginalMRVmrvOuts[_number].Zone + 1).ToString() : string.Empty;
        }

        /// <summary>
        /// Возвращает булево значение группы.
        /// </summary>
        /// <param name="_groupNumber">Номер группы</param>
        /// <returns>Возвращает <see langword="true"/> если членство выхода</returns>
        protected override bool GetOriginalGroupValue(int _groupNumber)
        {
            // Tests the group bit in the original mask; this is false when there is no original
            // configuration.
            return OriginalMRVmrvOuts != null && (OriginalMRVmrvOuts[_number].GroupMask & (1 << _groupNumber)) > 0;
        }
        #endregion

        #region Get group value
        /// <summary>
        /// Возвращает значение группы.
        /// </summary>
        /// <param name="groupNumber">Номер группы</param>
        /// <returns>Член группы</returns>
        protected override bool GetGroupValue(int groupNumber)
        {
            // Unlike GetOriginalGroupValue, this getter also runs the siren bookkeeping on every
            // read, so UI refreshes update _groupCheckedNumber. Evaluating Type here also raises
            // its own notifications.
            bool retVal = MRVmrvOuts != null && (MRVmrvOuts[_number].GroupMask & (ushort)(1 << groupNumber)) > 0;

            if (Type == Language.OutSirenPM_M2)
            {
                if (_groupCheckedNumber == 254) _groupCheckedNumber = (byte)groupNumber;
                if (_groupCheckedNumber == groupNumber && !retVal) _groupCheckedNumber = 254;
                if (_groupCheckedNumber != 254 && _groupCheckedNumber != groupNumber)
                    IsGroupCheckEnabled = _groupCheckedNumber != 254;
            }
            OnPropertyChanged("IsGroupCheckEnabled");
            OnPropertyChanged("GroupCheckedNumber");
            return retVal;
        }
        #endregion

        #region Outs as siren (KeyFob)
        /// <summary>
        /// Выходы МРВ как сирены, управляемые с брелока.
        /// </summary>
        public override bool OutsAsSirenKeyFobAck
        {
            get
            {
                // Tests bit Number - 1, e.g. Number 3 tests 0x04 of KeychAckPM_MRV8.
                return (((Lun11MConfiguration)Lun11ConfigurationProxy.Configuration).KeychAckPM_MRV8 & (byte)(1 << (Number - 1))) > 0;
            }
            set
            {
                if (value)
                {
                    ((Lun11MConfiguration)Lun11ConfigurationProxy.Configuration).KeychAckPM_MRV8 |= (byte)(1 << (Number - 1));
                }
                else
                {
                    ((Lun11MConfiguration)Lun11ConfigurationProxy.Configuration).KeychAckPM_MRV8 &= (byte)~(1 << (Number - 1));
                }
                // OutsAsSirenKeyFobAck itself is not raised here; the Type setter raises it after
                // clearing the bit.
                OnPropertyChanged("IsChangedOutsAsSirenKeyFobAck");
            }
        }

        /// <summary>
        /// Предыдущая версия выходов МРВ как сирены, управляемые с брелока.
        /// </summary>
        protected override bool OriginOutsAsSirenKeyFobAck
        {
            get
            {
                var lunOriginConfig = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                // Returns false when the original proxy is missing or is not a Lun11M proxy.
                return lunOriginConfig != null && (((Lun11MConfiguration)lunOriginConfig.Configuration).KeychAckPM_MRV8 & (1 << (Number - 1))) > 0;
            }
        }
        #endregion
    }
}
