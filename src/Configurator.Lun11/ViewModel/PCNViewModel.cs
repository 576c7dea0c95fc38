using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;
using NorbeRex.Lun11.Resources;
using NorbeRex.SharedResources.Converters;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;

namespace NorbeRex.Lun11.ViewModel
{
    public class PCNViewModel : Lun11ViewModelBase, IDataErrorInfo
    {
        #region Properties

        /// <summary>
        ///     Словарь для хранения типов каналов связи, от приоритетности которых зависит дальнейша работа ЛУНа.
        ///     Из этого словоря формируется список приоритетов в выпадающих комбо (эти списки кдключают в себя только значения словоря).
        ///     Ключ словоря - используется для идентификации приоритета в памяти У ЛУНа.
        ///     Значения словоря - это идентификаторы на языке в елементах комбо.
        ///     enum ChannelTypes - хранит каналы связи. Его кюмерируемые значения должны совпадать с индексами массивов ConstChannel[]  в STM32
        /// </summary>
        public static Dictionary<ChannelTypesEnum, string> ChannelTypes;

        /// <summary>
        ///     Список приоритетов для каждого канала связи
        /// </summary>
        public List<string> PriorityChannelsList;

        /// <summary>
        ///     Получает ConfigurationProxy для нового ЛУН11,
        ///     или модифицированный ConfigurationProxy из открытого файла
        /// </summary>
        private Lun11ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11ConfigurationProxy; }
        }

        /// <summary>
        ///     Получает ConfigurationProxy загруженной модели
        /// </summary>
        private Lun11ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy; }
        }

        #endregion

        /// <summary>
        ///     Инициализация представления для ЛУНа
        /// </summary>
        /// <param name="model">Модель ЛУНа</param>
        public PCNViewModel(BaseLun11ConfigurationProxy model)
            : base(model)
        {
            ChannelTypes = new Dictionary<ChannelTypesEnum, string>
            {
                {ChannelTypesEnum.Dummy, Languages.Language.Pcn_Dummy},
                {ChannelTypesEnum.Sim1, Languages.Language.Pcn_SIM1},
                {ChannelTypesEnum.Sim2, Languages.Language.Pcn_SIM2},
                {ChannelTypesEnum.LanCom, Languages.Language.Pcn_LanCom}
            };

            PriorityChannelsList = new List<string>(ChannelTypes.Values);
            FirstChannelTypesList = SecondChannelTypesList = ThirdChannelTypesList = PriorityChannelsList;


            if (ConfigProxy != null && (ConfigProxy.Configuration.ChannelPrior == null ||
                                                            !ConfigProxy.Configuration.ChannelPrior.Any()))
                ConfigProxy.Configuration.ChannelPrior = new byte[5];

            if (ConfigProxy != null && (ConfigProxy.Configuration.ChannelTout == null ||
                                                            !ConfigProxy.Configuration.ChannelTout.Any()))
                ConfigProxy.Configuration.ChannelTout = new uint[ 5 ];

            FirstChannelTypesList = GetPriorityChannelsList(FirstChannelPriority);
            SecondChannelTypesList = GetPriorityChannelsList(SecondChannelPriority);
            ThirdChannelTypesList = GetPriorityChannelsList(ThirdChannelPriority);

            Update();

            _model.ClonePCN();
        }

        private List<string> _firstChannelTypesList { get; set; }

        public virtual List<string> FirstChannelTypesList
        {
            get { return GetPriorityChannelsList(FirstChannelPriority); }
            set { _firstChannelTypesList = value; }
        }

        private List<string> _secondChannelTypesList { get; set; }

        public virtual List<string> SecondChannelTypesList
        {
            get { return GetPriorityChannelsList(SecondChannelPriority); }
            set { _secondChannelTypesList = value; }
        }

        private List<string> _thirdChannelTypesList { get; set; }

        public virtual List<string> ThirdChannelTypesList
        {
            get { return GetPriorityChannelsList(ThirdChannelPriority); }
            set { _thirdChannelTypesList = value; }
        }


        #region Methods

        /// <summary>
        ///     Метод проверяет каналы связи и создает список приоритетов для определенного комбо.
        ///     Т.к. каналы не могут иметь одинаковый приотитет, то в каждом следующем списке для комбо будут
        ///     отсутстствовать каналы связи, которые задействованы в предыдущих комбо
        /// </summary>
        /// <param name="currentPriority">
        ///     Текущий приоритет, выбранный в комбо, для которого надо сформировать список.
        ///     Необходимо для того, чтобы метод включил текущий приоритет в список для отображения
        /// </param>
        /// <returns>
        ///     Список приоритетов, в котором отсутствуют значения из остальных комбо бокксов и добавлено текущее значение комбо
        /// </returns>
        public virtual List<string> GetPriorityChannelsList(string currentPriority)
        {
            var firstPriority = String.Empty;
            var secondPriority = String.Empty;
            var thirdPriority = String.Empty;

            // Получить значения всех приоритетов
            if (ConfigProxy != null)
            {
                ChannelTypes.TryGetValue((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[0], out firstPriority);
                ChannelTypes.TryGetValue((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[1], out secondPriority);
                ChannelTypes.TryGetValue((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[2], out thirdPriority);
            }

            // Сформировать список для каждого приоритета
            // Исключить значения других приоритетов
            var retList = ChannelTypes.Where(x => x.Value != firstPriority &&
                                                      x.Value != secondPriority &&
                                                      x.Value != thirdPriority &&
                                                      x.Value != Languages.Language.Pcn_Dummy)
                                      .Select(x => x.Value)
                                      .ToList();

            // Аункт "Отсутствует в списке не входит

            // Вставить текущий приоритет
            if (currentPriority != Languages.Language.Pcn_Dummy)
            {
                retList.Add(currentPriority);
            }
            retList.Sort();
            retList.Insert(0, Languages.Language.Pcn_Dummy);

            return retList;
        }

        /// <summary>
        ///     Возвращает строковое значение приоритета по уникальному ключу из словоря ChannelTypes
        /// </summary>
        /// <param name="priority">Ключ словоря ChannelTypes для присвоения приоретета конкретному каналу связи</param>
        /// <returns>Значение элемента комбо в соответствии с ключем</returns>
        private string GetChannelPriority(ChannelTypesEnum priority)
        {
            var priorityString = String.Empty;
            if (ConfigProxy != null) ChannelTypes.TryGetValue(priority, out priorityString);
            return priorityString;
        }

        /// <summary>
        ///     Устанавливает приоритет в ЛУН'нntint для каналов, которые были удалены из списка приоритетов по сравнению с
        ///     текущими
        ///     Т.к. в одном из комбо в этом поле 'отсутствует' то в неиспользованных ячейках массива ЛУНа Lun11.ChannelPrior
        ///     будет
        ///     храниться код недействительного канала
        /// </summary>
        /// <param name="ChannelsIndexes"></param>
        private void SetChannelPriorityToDummy(int[] ChannelsIndexes)
        {
            foreach (int i in ChannelsIndexes)
                ConfigProxy.Configuration.ChannelPrior[i] = (byte)ChannelTypesEnum.Dummy;
        }

        /// <summary>
        ///     Добавляет приоритет в список приоритетов для ленивого обновления. Т.е список будет обновлен при следующем открытии
        ///     this.ProrityList
        /// </summary>
        /// <param name="channelPriority">Строковое значение приоритета. Это значение из словоря ChannelTypes с заменой языка на нужный</param>
        /// <param name="prorityList">У кого из комбо было это значение раньше</param>
        private void AddChannelPriorityToList(string channelPriority, List<string> priorityList)
        {
            var isAlreadyExist = priorityList.Contains(channelPriority);
            var IsDummy = String.IsNullOrEmpty(channelPriority);
            if (!isAlreadyExist && !IsDummy)
            {
                priorityList.Add(channelPriority);
                priorityList.Sort();
            }
        }

        /// <summary>
        ///     Удаляет приоритет из списка приоритетов для ленивого обновления. Т.е список будет обновлен при следующем открытии
        ///     this.ProrityList
        /// </summary>
        /// <param name="channelPriority">Строковое значение приоритета. Это значение из словоря ChannelTypes с заменой языка на нужный</param>
        /// <param name="priorityList">У кого из комбо стоит это значение</param>
        private void RemoveChannelPriorityFromList(string channelPriority, List<string> priorityList)
        {
            var isAlreadyExist = priorityList.Contains(channelPriority);
            var IsDummy = String.IsNullOrEmpty(channelPriority);
            if (isAlreadyExist && !IsDummy)
            {
                priorityList.Remove(channelPriority);
                priorityList.Sort();
            }
        }

        /// <summary>
        ///     Метод активации каналов связи по переданному приоритету
        /// </summary>
        /// <param name="channelPriority"></param>
        private void EnableChannelByChannelPriority(ChannelTypesEnum channelPriority)
        {
            switch (channelPriority)
            {
                case ChannelTypesEnum.Sim1:
                    ConfigProxy.Configuration.Sims[0].GSMSettings |= 1;
                    break;
                case ChannelTypesEnum.Sim2:
                    ConfigProxy.Configuration.Sims[1].GSMSettings |= 1;
                    break;
                case ChannelTypesEnum.LanCom:
                    ConfigProxy.Configuration.Lancom.Enable = 1;
                    ConfigProxy.Configuration.EnableMON |= 0x8000;
                    break;
            }
        }

        /// <summary>
        ///     Метод банального выключения канала связи, приоритет которого был отвергнут выбором
        /// </summary>
        /// <param name="channelPriority"></param>
        private void DisableChannelByPriority(byte channelPriority)
        {
            switch (channelPriority)
            {
                case (byte)ChannelTypesEnum.Sim1:
                    ConfigProxy.Configuration.Sims[0].GSMSettings &= 0xfe;
                    break;
                case (byte)ChannelTypesEnum.Sim2:
                    ConfigProxy.Configuration.Sims[1].GSMSettings &= 0xfe;
                    break;
                case (byte)ChannelTypesEnum.LanCom:
                    ConfigProxy.Configuration.Lancom.Enable = 0;
                    ConfigProxy.Configuration.EnableMON &= 0xffff7fff;
                    break;
            }
        }

        /// <summary>
        ///     Метод обновляет состояния каналов связи - активны они или нет
        ///     Такое решение принилось потому-что каждый ChannelType участвует в 
        ///     каждом комбо бокксе (будь то первый, второй, или третий), а
        ///     одному значению приоритета соответствует только одно состояние канала
        /// </summary>
        private void UpdateChannelsState()
        {
            // Сначала выкюрить все
            DisableChannelByPriority((int)ChannelTypesEnum.Sim1);
            DisableChannelByPriority((int)ChannelTypesEnum.Sim2);
            DisableChannelByPriority((int)ChannelTypesEnum.LanCom);
            
            // Потом задействовать только те, которые необходимы
            // таким образом, выключатся сначала ненужные, а затем включатся нужные
            for (var i = 0; i < 3; i++)
                EnableChannelByChannelPriority((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[i]);
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Обновляет значения во ViewModel актуальными значениями из модели
        /// </summary>
        public override void Update()
        {
            ReloadParam();
            UpdateBinding(this);
        }

        /// <summary>
        ///     Метод сброса параметров на параметры по умолчанию
        /// </summary>
        public virtual void ReloadParam()
        {
            if (ConfigProxy != null)
            {
                ConfigProxy.Configuration.ChannelPrior[3] =
                ConfigProxy.Configuration.ChannelPrior[4] = (byte) ChannelTypesEnum.Dummy;

                ConfigProxy.Configuration.ChannelTout[4] = TimeConverting.FromMinutesToSeconds((uint)Lun11Strings.Default_Dummy_TestTimeout);
            }
            
        }
        #endregion

        #region PrimaryPars

        // List notebook
        /// <summary>
        /// Канал из комбо "Первый приоритет"
        /// </summary>
        public virtual string FirstChannelPriority
        {
            get { return GetChannelPriority((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[0]); }
            set
            {
                var prevValue = GetChannelPriority((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[0]);
                if (prevValue == value) return;
                if (value == null) return;
                if (!String.IsNullOrEmpty(value))
                {
                    var channelType = ChannelTypes.FindKeyByValue(value);
                    if (ConfigProxy != null)
                    {
                        ConfigProxy.Configuration.ChannelPrior[0] = (byte)channelType;
                        RemoveChannelPriorityFromList(value, _secondChannelTypesList);
                        RemoveChannelPriorityFromList(value, _thirdChannelTypesList);
                    }
                }
                else
                {
                    if (ConfigProxy != null)
                    {
                        SetChannelPriorityToDummy(new[] { 0, 1, 2 });
                        AddChannelPriorityToList(prevValue, _secondChannelTypesList);
                        AddChannelPriorityToList(prevValue, _thirdChannelTypesList);
                    }
                }
                UpdateChannelsState();
                OnPropertyChanged("SecondChannelTypesList");
                OnPropertyChanged("ThirdChannelTypesList");
                RaiseUpdated();
            }
        }

        /// <summary>
        /// Канал из комбо "Второй приоритет"
        /// </summary>
        public virtual string SecondChannelPriority
        {
            get { return GetChannelPriority((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[1]); }
            set
            {
                var prevValue = GetChannelPriority((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[1]);
                if (prevValue == value) return;
                if (value == null) return;
                if (!String.IsNullOrEmpty(value))
                {
                    var channelType = ChannelTypes.FindKeyByValue(value);
                    if (ConfigProxy != null)
                    {
                        ConfigProxy.Configuration.ChannelPrior[1] = (byte) channelType;
                        RemoveChannelPriorityFromList(value, _firstChannelTypesList);
                        RemoveChannelPriorityFromList(value, _thirdChannelTypesList);
                    }
                }
                else
                {
                    if (ConfigProxy != null)
                    {
                        SetChannelPriorityToDummy(new[] { 1, 2 });
                        AddChannelPriorityToList(prevValue, _firstChannelTypesList);
                        AddChannelPriorityToList(prevValue, _thirdChannelTypesList);
                    }
                }
                UpdateChannelsState();
                OnPropertyChanged("FirstChannelTypesList");
                OnPropertyChanged("ThirdChannelTypesList");
                RaiseUpdated();
            }
        }

        /// <summary>
        /// Канал из комбо "Третий приоритет"
        /// </summary>
        public virtual string ThirdChannelPriority
        {
            get { return GetChannelPriority((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[2]); }
            set
            {
                var prevValue = GetChannelPriority((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[2]);
                if (prevValue == value) return;
                if (value == null) return;
                if (!String.IsNullOrEmpty(value))
                {
                    var channelType = ChannelTypes.FindKeyByValue(value);
                    if (ConfigProxy != null)
                    {
                        ConfigProxy.Configuration.ChannelPrior[2] = (byte) channelType;
                        RemoveChannelPriorityFromList(value, _firstChannelTypesList);
                        RemoveChannelPriorityFromList(value, _secondChannelTypesList);
                    }
                }
                else
                {
                    if (ConfigProxy != null)
                    {
                        SetChannelPriorityToDummy(new[] {2});
                        AddChannelPriorityToList(prevValue, _firstChannelTypesList);
                        AddChannelPriorityToList(prevValue, _secondChannelTypesList);
                    }
                }
                UpdateChannelsState();
                OnPropertyChanged("FirstChannelTypesList");
                OnPropertyChanged("SecondChannelTypesList");
                RaiseUpdated();
            }
        }
        #endregion

        // List notebook
        /// <summary>
        /// Идентификатор панели
        /// </summary>
        public virtual string PanelId
        {
            get
            {
                return ConfigProxy != null ?  ConfigProxy.Configuration.PanelId.ToNumericString() : string.Empty;
            }
            set 
            { 
                if (ConfigProxy != null)  ConfigProxy.Configuration.PanelId = value.ToASCIIByteArray(); 
                OnPropertyChanged("IsChangedPanelId");
            }
        }

        // List notebook
        /// <summary>
        ///     Продолжительность тестирования голосового канала
        /// </summary>
        public virtual uint VoiceTestPeriod
        {
            get { return ConfigProxy != null ? TimeConverting.FromSecondsToMinutes(ConfigProxy.Configuration.Sims[0].Voice.TestTimeout) : 0; }
            set
            {
                if (ConfigProxy != null) ConfigProxy.Configuration.Sims[0].Voice.TestTimeout = ConfigProxy.Configuration.Sims[1].Voice.TestTimeout = TimeConverting.FromMinutesToSeconds(value);
                OnPropertyChanged("IsChangedVoiceTestPeriod");
                RaiseUpdated();
            }
        }

        /// <summary>
        ///     Продолжительность опроса неактивного канала
        /// </summary>
        public uint TestPeriodNotActiveSim
        {
            get
            {
                return ConfigProxy != null ? TimeConverting.FromSecondsToMinutes(ConfigProxy.Configuration.ChannelTout[0]) : 0;
            }
            set
            {
                if (ConfigProxy != null)
                {
                    ConfigProxy.Configuration.ChannelTout[0] =
                    ConfigProxy.Configuration.ChannelTout[1] = TimeConverting.FromMinutesToSeconds(value);
                }
                OnPropertyChanged("IsChangedTestPeriodNotActiveSim");
            }
        }

        /// <summary>
        ///     Продолжительность опроса канала Lancom
        /// </summary>
        public uint LanComTestPeriod
        {
            get
            {
                return ConfigProxy != null ? TimeConverting.FromSecondsToMinutes(ConfigProxy.Configuration.ChannelTout[2]) : 0;
            }
            set
            {
                if (ConfigProxy != null) ConfigProxy.Configuration.ChannelTout[2] = TimeConverting.FromMinutesToSeconds(value);
                OnPropertyChanged("IsChangedLanComTestPeriod");

                if (ConfigProxy != null) ConfigProxy.Configuration.Lancom.TestTimeout = TimeConverting.FromMinutesToSeconds(value);
            }
        }

        // ListNotebook
        /// <summary>
        ///     Продолжительность тестирования GPRS
        /// </summary>
        public virtual uint GprsTestPeriod
        {
            get { return ConfigProxy != null ? TimeConverting.FromSecondsToMinutes(ConfigProxy.Configuration.Sims[0].GPRS.TestTimeout) : 0; }
            set
            {
                if (ConfigProxy != null) ConfigProxy.Configuration.Sims[0].GPRS.TestTimeout = ConfigProxy.Configuration.Sims[1].GPRS.TestTimeout = TimeConverting.FromMinutesToSeconds(value);
                OnPropertyChanged("IsChangedGprsTestPeriod");
                RaiseUpdated();
            }
        }

        // ListNotebook
        /// <summary>
        ///     Продолжительность тестирования CSD
        /// </summary>
        public virtual uint CsdTestPeriod
        {
            get { return ConfigProxy != null ? TimeConverting.FromSecondsToMinutes(ConfigProxy.Configuration.Sims[0].CSD.TestTimeout) : 0; }
            set
            {
                if (ConfigProxy != null) ConfigProxy.Configuration.Sims[0].CSD.TestTimeout = ConfigProxy.Configuration.Sims[1].CSD.TestTimeout = TimeConverting.FromMinutesToSeconds(value);
                OnPropertyChanged("IsChangedCsdTestPeriod");
                RaiseUpdated();
            }
        }

        // List notebook
        /// <summary>
        ///     CheckBox "Автовозврат на основной канал"
        /// </summary>
        public bool AutoReturn
        {
            get { return ConfigProxy != null && (ConfigProxy.Configuration.Sims[1].GSMSettings & 8) > 0; }

            set
            {
                if (value) 
                {
                    if (ConfigProxy != null) ConfigProxy.Configuration.Sims[1].GSMSettings |= 0x8;
                }
                else
                {
                    if (ConfigProxy != null) ConfigProxy.Configuration.Sims[1].GSMSettings &= 0xF7;
                }
            }
        }

        #region Original Параметры Notebook 

        public string OriginalPanelId
        {
            get
            {
                return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.PanelId.ToNumericString() : string.Empty;
            }
        }

        public virtual uint OriginalGprsTestPeriod
        {
            get
            {
                return
                    ConfigProxyOrig != null ? TimeConverting.FromSecondsToMinutes(ConfigProxyOrig.Configuration.Sims[0].GPRS.TestTimeout) : 0;
            }
        }

        public virtual uint OriginalVoiceTestPeriod
        {
            get
            {
                return
                    ConfigProxyOrig != null ? TimeConverting.FromSecondsToMinutes(ConfigProxyOrig.Configuration.Sims[0].Voice.TestTimeout) : 0;
            }
        }

        public virtual uint OriginalCsdTestPeriod
        {
            get
            {
                return
                    ConfigProxyOrig != null ? TimeConverting.FromSecondsToMinutes(ConfigProxyOrig.Configuration.Sims[0].CSD.TestTimeout) : 0;
            }
        }

        public uint OriginalLanComTestPeriod
        {
            get { return ConfigProxyOrig != null ? TimeConverting.FromSecondsToMinutes(ConfigProxyOrig.Configuration.ChannelTout[2]) : 0; }
        }

        public uint OriginalTestPeriodNotActiveSim
        {
            get { return ConfigProxyOrig != null ? TimeConverting.FromSecondsToMinutes(ConfigProxyOrig.Configuration.ChannelTout[0]) : 0; }
        }

        #endregion

        #region IsChanged

        public bool IsChangedTestPeriodNotActiveSim
        {
            get { return ConfigProxyOrig != null && !ConfigProxyOrig.Configuration.ChannelTout[0].Equals(((Lun11ConfigurationProxy)_model).Configuration.ChannelTout[0]); }
        }

        public bool IsChangedLanComTestPeriod
        {
            get { return ConfigProxyOrig != null && !ConfigProxyOrig.Configuration.ChannelTout[2].Equals(((Lun11ConfigurationProxy)_model).Configuration.ChannelTout[2]); }
        }

        public bool IsChangedCsdTestPeriod
        {
            get { return ConfigProxyOrig != null && !ConfigProxyOrig.Configuration.Sims[0].CSD.TestTimeout.Equals(((Lun11ConfigurationProxy)_model).Configuration.Sims[0].CSD.TestTimeout); }
        }

        public bool IsChangedPanelId
        {
            get { return ConfigProxyOrig != null && !ConfigProxyOrig.Configuration.PanelId.ToNumericString().Equals(((Lun11ConfigurationProxy)_model).Configuration.PanelId.ToNumericString()); }
        }

        public bool IsChangedGprsTestPeriod
        {
            get { return ConfigProxyOrig != null && !ConfigProxyOrig.Configuration.Sims[0].GPRS.TestTimeout.Equals(((Lun11ConfigurationProxy)_model).Configuration.Sims[0].GPRS.TestTimeout); }
        }

        public bool IsChangedVoiceTestPeriod
        {
            get { return ConfigProxyOrig != null && !ConfigProxyOrig.Configuration.Sims[0].Voice.TestTimeout.Equals(((Lun11ConfigurationProxy)_model).Configuration.Sims[0].Voice.TestTimeout); }
        }

        public virtual string OriginalFirstChannelPriority
        {
            get
            {
                var priority = String.Empty;
                if (ConfigProxyOrig != null) ChannelTypes.TryGetValue((ChannelTypesEnum)ConfigProxyOrig.Configuration.ChannelPrior[0], out priority);
                return priority;
            }
        }

        public bool IsChangedFirstChannelPriority
        {
            get { return FirstChannelPriority != null && !FirstChannelPriority.Equals(OriginalFirstChannelPriority); }
        }

        public virtual string OriginalSecondChannelPriority
        {
            get
            {
                var priority = String.Empty;
                if (ConfigProxyOrig != null) ChannelTypes.TryGetValue((ChannelTypesEnum)ConfigProxyOrig.Configuration.ChannelPrior[1], out priority);
                return priority;
            }
        }

        public bool IsChangedSecondChannelPriority
        {
            get { return !SecondChannelPriority.Equals(OriginalSecondChannelPriority); }
        }

        public virtual string OriginalThirdChannelPriority
        {
            get
            {
                var priority = String.Empty;
                if (ConfigProxyOrig != null) ChannelTypes.TryGetValue((ChannelTypesEnum)ConfigProxyOrig.Configuration.ChannelPrior[2], out priority);
                return priority;
            }
        }

        public bool IsChangedThirdChannelPriority
        {
            get { return !ThirdChannelPriority.Equals(OriginalThirdChannelPriority); }
        }

        #endregion

        #region IDataErrorInfo

        public string this[string columnName]
        {
            get
            {
                string label = null;
                if (columnName == "VoiceTestPeriod" || columnName == "GprsTestPeriod")
                {
                    if (ConfigProxy.Configuration.Sims[0].GPRS.TestTimeout > ConfigProxy.Configuration.Sims[0].Voice.TestTimeout)
                        label = Languages.Language.PeriodTestingVoiceGreaterGPRS;
                }
                if (columnName == "CsdTestPeriod" || columnName == "GprsTestPeriod")
                {
                    if (ConfigProxy.Configuration.Sims[0].GPRS.TestTimeout > ConfigProxy.Configuration.Sims[0].CSD.TestTimeout)
                        label = Languages.Language.PeriodTestingCSDGreaterGPRS;
                }
                return label;
            }
        }

        public string Error
        {
            get
            {
                return this[string.Empty];
            }
        }

        #endregion
    }
}
