/*
 * Exposes the TK-17 section of a Lun11M device configuration to a WPF view. It reads and writes
 * live values on the Lun11MConfigurationProxy and compares each one with the configuration
 * returned by GetOriginalLunConfigurationProxy to produce the IsChanged flags. Most dial options
 * are single bits of PcnConfig.CallSettings, while numbers, timeouts and attempt counts are plain
 * PcnConfig fields. Setters change the live configuration, then raise PropertyChanged for the
 * matching IsChanged property; the Enabled setter also calls RaiseUpdated. The operator list
 * supplies names for selection, and the Use command copies the chosen operator's two numbers into
 * the dial-number slots.
 */
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11M.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace NorbeRex.Lun11M.ViewModel
{
    /// <summary>
    /// Представление "ТК-17"
    /// </summary>
    public class Lun11MTK17ViewModel : SimBaseViewModel
    {
        #region Fields
        /// <summary>
        /// Список операторов
        /// </summary>
        public ObservableCollection<OperatorViewModel> m_Operators;

        /// <summary>
        /// Команда для побора настроек оператора
        /// </summary>
        protected CommandViewModel _mReadOperatorSettings;

        /// <summary>
        /// Список названий операторов
        /// </summary>
        private List<string> _operatorName;
        #endregion

        #region Constructor
        /// <summary>
        /// Создает экземпляр <see cref="Lun11MTK17ViewModel"/>.
        /// </summary>
        /// <param name="model">Модель устройства Lun11M</param>
        public Lun11MTK17ViewModel(BaseLun11ConfigurationProxy model)
            : base(model)
        {
        }

        /// <summary>
        /// Создает экземпляр <see cref="Lun11MTK17ViewModel"/>.
        /// </summary>
        /// <param name="model">Модель конфигурации Lun11M</param>
        /// <param name="simNumber">Индекс симкарты</param>
        /// <param name="operators">Список операторов</param>
        public Lun11MTK17ViewModel(BaseLun11ConfigurationProxy model, byte simNumber, 
            ObservableCollection<OperatorViewModel> operators)
            : base(model, simNumber)
        {
            // Stored before ChangeImagePath and Update run; the shorter constructor never sets it,
            // so an instance built that way returns null from OperatorName.
            m_Operators = operators;
            // Reads Enabled, whose getter also sets bit 0x2000 of EnableMON to match
            // Tk17Configuration.enabled, so the mask is in line before any later step.
            ChangeImagePath();

            // A CallSettings of 0xff is treated as a blank byte and reset to zero before the two
            // low bits are forced on; any other value keeps its bits. For example 0xff becomes
            // 0x00 and then 0x03, while 0x14 (DTMF and line-busy bits) becomes 0x17.
            if (ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings == 0xff)
                ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings = 0x00;
            // Bits 0x01 and 0x02 have no property in this class, so this OR is the only place
            // shown here that sets them.
            ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings |= 0x03;

            // These three timeouts are overwritten with fixed values on the live configuration
            // only, and the original proxy is not touched. IsChangedPauseTout and
            // IsChangedWaitKissOff therefore report true whenever the original holds a value other
            // than 2.
            ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uLossConnectTout = 8;
            ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uPauseTout = 2;
            ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uWaitKissOff = 2;
            // Called only after all the defaults above are written, so it sees the adjusted
            // CallSettings and timeouts.
            ConfigProxy.CloneTK();
            // Last step of construction, so bindings refresh against the final adjusted state.
            Update();
        }
        #endregion

        #region Operator name
        /// <summary>
        /// Возвращает и устанавливает список названий операторов
        /// </summary>
        public List<string> OperatorName
        {
            get
            {
                // Builds a new list of names from m_Operators on every read and stores it in
                // _operatorName. While m_Operators is set, a list assigned through the setter is
                // replaced on the next read; with no operator collection the result is null.
                if (m_Operators != null) return _operatorName = new List<string>(m_Operators.Select(n => n.Name));
                else return null;
            }
            set
            {
                _operatorName = value;
            }
        }
        #endregion

        #region Selected Operator Name
        /// <summary>
        /// Возвращает и устанавливает название выбранного оператвора
        /// </summary>
        public string SelectedOperatorName { get; set; }
        #endregion

        #region Operators
        /// <summary>
        /// Возвращает и устанавливает список операторов
        /// </summary>
        public ObservableCollection<OperatorViewModel> Operators
        {
            get
            {
                return m_Operators;
            }

            set
            {
                m_Operators = value;
            }
        }
        #endregion

        #region ReadOperatorSettings
        /// <summary>
        /// Команда "Использовать"
        /// </summary>
        public virtual CommandViewModel ReadOperatorSettings
        {
            get
            {
                // Created on first access and cached in _mReadOperatorSettings, labelled with
                // Language.Use; the command parameter is ignored.
                return _mReadOperatorSettings ?? (_mReadOperatorSettings =
                    new CommandViewModel(Language.Use, new RelayCommand(param => DoReadOperatorSettings())));
            }
        }

        /// <summary>
        /// Обработчик команды «DoReadOperatorSettings»
        /// </summary>
        protected virtual void DoReadOperatorSettings()
        {
            // Takes the first operator whose Name equals SelectedOperatorName. When nothing is
            // selected (null), no name matches, so the method returns without changing anything.
            OperatorViewModel selectedOperator = m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));
            if (selectedOperator == null)
                return;
            try
            {             
                // Assigning through the properties writes uDialNumb[0] and uDialNumb[1] and raises
                // their IsChanged notifications. The two explicit calls below are needed because
                // those setters do not announce FirstPCNOrlan or SecondPCNOrlan themselves.
                FirstPCNOrlan = selectedOperator.TKFirstPCNOrlan;
                SecondPCNOrlan = selectedOperator.TKSecondPCNOrlan;
                OnPropertyChanged("FirstPCNOrlan");
                OnPropertyChanged("SecondPCNOrlan");
            }
            catch (System.Exception)
            {
                // Any exception while copying is reported in a modal error box owned by the main
                // window. A number already written to slot 0 stays there if the write to slot 1
                // throws.
                MessageBox.Show(Application.Current.MainWindow, Language.OperatorSettingsError, "",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        #endregion
        #region Configuration proxy
        /// <summary>
        /// Доступ к <see cref="Lun11ConfigurationProxy"/>
        /// </summary>
        private Lun11MConfigurationProxy ConfigProxy { get { return _model as Lun11MConfigurationProxy; } }
        #endregion

        #region Alternative testing
        /// <summary>
        /// Использовать альтернативный режим тестирования TK17.
        /// </summary>
        public bool IsNotAlternativeTesting
        {
            // True only when the model casts to Lun11MConfigurationProxy and AltTestingModeEnable
            // is not 1, so 0 or any other value gives true. This is the only member here that
            // checks ConfigProxy for null.
            get
            {
                //нужно скрывать в том случае, если устройство поддерживает альтернативный тест
                return ConfigProxy != null && ConfigProxy.Configuration.AltTestingModeEnable != 1;
            }
        }
        #endregion

        #region Enabled
        /// <summary>
        /// Использовать GSM-коммуникатор
        /// </summary>
        public bool Enabled
        {
            get
            {
                // Only a stored value of exactly 1 counts as enabled. Each read also writes bit
                // 0x2000 of EnableMON to match, so any binding or IsChangedEnabled check that
                // reads this property updates the mask as a side effect. For example, enabled = 1
                // with EnableMON 0x0001 leaves 0x2001.
                bool retVal = ConfigProxy.Configuration.Tk17Configuration.enabled == 1;
                if (retVal)
                    ConfigProxy.Configuration.EnableMON |= 0x2000u;
                else
                {
                    // ~0x2000u clears just that bit and keeps the rest; for example, 0x2001
                    // becomes 0x0001.
                    ConfigProxy.Configuration.EnableMON &= ~0x2000u;
                }
                return retVal;
            }

            set
            {
                // Stores 1 or 0, then repeats the EnableMON bit update so the mask is right
                // without waiting for a read.
                ConfigProxy.Configuration.Tk17Configuration.enabled = value ? (byte)1 : (byte)0;

                if (value)
                    ConfigProxy.Configuration.EnableMON |= 0x2000u;
                else
                {
                    ConfigProxy.Configuration.EnableMON &= ~0x2000u;
                }

                // Если программно отключен, то передоставляем возможность поставить приоритет SIM-карте.
                for (int i = 0; i < 4; i++)
                {
                    // Runs whether value is true or false. The first of the four ChannelPrior
                    // entries equal to 3 is changed to 4 and the loop stops, so at most one entry
                    // changes per call, and nothing changes if no entry equals 3. For example,
                    // {1,3,3,2} becomes {1,4,3,2}.
                    if (ConfigProxy.Configuration.ChannelPrior[i] == 3)
                    {
                        // Одна из Sim-карт отключена — убираем из статуса выключен.
                        ConfigProxy.Configuration.ChannelPrior[i] = 4;
                        break;
                    }
                }

                // Only IsChangedEnabled is announced here; RaiseUpdated follows as the last step,
                // after the configuration is fully written.
                OnPropertyChanged("IsChangedEnabled");

                RaiseUpdated();
            }
        }

        /// <summary>
        /// Произошли ли изменения в Enabled
        /// </summary>
        public bool IsChangedEnabled
        {
            get
            {
                // Compares the live flag with the original; reading Enabled here also refreshes
                // the EnableMON bit.
                return !Enabled.Equals(OriginalEnabled);
            }
        }

        /// <summary>
        /// Возвращает оригинальное значение Enabled
        /// </summary>
        public bool OriginalEnabled
        {
            get
            {
                // False when the original proxy is missing or of another type, so a live enabled
                // flag then shows as changed.
                var lunOriginConfig = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return lunOriginConfig != null && lunOriginConfig.Configuration.Tk17Configuration.enabled == 1;
            }
        }
        #endregion

        #region PulseDial
        /// <summary>
        /// Набор импульсами
        /// </summary>
        public bool PulseDial
        {
            get
            {
                // Pulse and DTMF share bit 0x10, so pulse dialing is simply its complement.
                return !DTMFDial;
            }

            set
            {
                // Setting true clears only bit 0x10 (0x17 & 0xEF = 0x07). Setting false writes
                // nothing and leaves the bit to DTMFDial's setter, as with a pair of radio
                // buttons. Both IsChanged flags are raised because one bit drives both.
                if (value) ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings &= 0xEF;

                OnPropertyChanged("IsChangedPulseDial");
                OnPropertyChanged("IsChangedDTMFDial");
            }

        }

        /// <summary>
        /// Произошли ли изменения в PulseDial
        /// </summary>
        public bool IsChangedPulseDial
        {
            get
            {
                return !PulseDial.Equals(OriginalPulseDial);
            }
        }

        /// <summary>
        /// Возвращает оригинальное значение PulseDial
        /// </summary>
        public bool OriginalPulseDial
        {
            get
            {
                var lunOriginConfig = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                // Without an original Lun11M proxy this returns false, as does OriginalDTMFDial.
                // In that case exactly one of IsChangedPulseDial and IsChangedDTMFDial is true.
                return lunOriginConfig != null && !((lunOriginConfig.Configuration.Tk17Configuration.PcnConfig.CallSettings & 0x10) == 0x10);
            }
        }

        /// <summary>
        /// Тоновый набор
        /// </summary>
        public bool DTMFDial
        {
            get
            {
                // Bit 0x10 of CallSettings: 0x17 gives true, 0x07 gives false.
                return (ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings & 0x10) == 0x10;
            }

            set
            {                
                // Only a true value writes (0x07 | 0x10 = 0x17); false is left to PulseDial's
                // setter. Both IsChanged flags are raised because they share the bit.
                if (value) ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings |= 0x10;
                OnPropertyChanged("IsChangedDTMFDial");
                OnPropertyChanged("IsChangedPulseDial");
            }
        }

        /// <summary>
        /// Произошли ли изменения в DTMFDial
        /// </summary>
        public bool IsChangedDTMFDial
        {
            get
            {
                return !DTMFDial.Equals(OriginalDTMFDial);
            }
        }

        /// <summary>
        /// Возвращает оригинальное значение DTMFDial
        /// </summary>
        public bool OriginalDTMFDial
        {
            get
            {
                var lunOriginConfig = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return lunOriginConfig != null && (lunOriginConfig.Configuration.Tk17Configuration.PcnConfig.CallSettings & 0x10) == 0x10;
            }
        }
        #endregion

        #region Line busy
        /// <summary>
        /// Сигнал «Линия занята»
        /// </summary>
        public bool LineBusy
        {
            get
            {
                // Bit 0x04 of CallSettings, independent of the dial-mode bit.
                return (ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings & 0x04) == 0x04;
            }

            set
            {
                if (value)
                {
                    // OR sets only bit 0x04; for example, 0x03 becomes 0x07.
                    ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings |= 0x04;
                }
                else
                {
                    // 0xFB is every bit except 0x04, so 0x07 becomes 0x03 and the other dial
                    // options keep their state.
                    ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings &= 0xFB;
                }

                OnPropertyChanged("IsChangedLineBusy");
            }
        }

        /// <summary>
        /// Произошли ли изменения в LineBusy
        /// </summary>
        public bool IsChangedLineBusy
        {
            get
            {
                return !LineBusy.Equals(OriginalLineBusy);
            }
        }

        /// <summary>
        /// Возвращает оригинальное значение LineBusy
        /// </summary>
        public bool OriginalLineBusy
        {
            get
            {
                var lunOriginConfig = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                // A missing or non-Lun11M original gives false, so a set live bit then shows as
                // changed.
                return lunOriginConfig != null && (lunOriginConfig.Configuration.Tk17Configuration.PcnConfig.CallSettings &
                                                    0x04) == 0x04;
            }
        }
        #endregion

        # region Wait 425Гц
        /// <summary>
        /// Ожиджать сигнал частоты 425Гц
        /// </summary>
        public bool Wait425
        {
            get
            {
                // Bit 0x08 of CallSettings; it follows the same pattern as LineBusy.
                return (ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings & 0x08) == 0x08;
            }

            set
            {
                if (value)
                {
                    // OR sets only bit 0x08; for example, 0x07 becomes 0x0F.
                    ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings |= 0x08;
                }
                else
                {
                    // 0xF7 clears only 0x08; for example, 0x0F becomes 0x07.
                    ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings &= 0xF7;
                }

                OnPropertyChanged("IsChangedWait425");
            }
        }

        /// <summary>
        /// Произошли ли изменения в Wait425
        /// </summary>
        public bool IsChangedWait425
        {
            get
            {
                return !Wait425.Equals(OriginalWait425);
            }
        }

        /// <summary>
        /// Возвращает оригинальное значение Wait425
        /// </summary>
        public bool OriginalWait425
        {
            get
            {
                var lunOriginConfig = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return lunOriginConfig != null && (lunOriginConfig.Configuration.Tk17Configuration.PcnConfig.CallSettings &
                                                    0x08) == 0x08;
            }
        }
        #endregion

        #region First PCN orlan
        /// <summary>
        /// Первый номер ПЦН орлан
        /// </summary>
        public string FirstPCNOrlan
        {
            get
            {
                // Slot 0 of uDialNumb. A null number is returned as an empty string, so the
                // comparison in IsChangedFirstPCNOrlan never calls Equals on null.
                string retVal = ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uDialNumb[0].NumberForDial;
                return retVal != null ? retVal : string.Empty;
            }

            set
            {
                // Writes the value as given, null included. Because both getters map null to
                // empty, null and an empty string count as unchanged.
                ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uDialNumb[0].NumberForDial = value;
                OnPropertyChanged("IsChangedFirstPCNOrlan");
            }
        }

        /// <summary>
        /// Произошли ли изменения в FirstPCNOrlan
        /// </summary>
        public bool IsChangedFirstPCNOrlan
        {
            get
            {
                return !FirstPCNOrlan.Equals(OriginalFirstPCNOrlan);
            }
        }

        /// <summary>
        /// Возвращает оригинальное значение FirstPCNOrlan
        /// </summary>
        public string OriginalFirstPCNOrlan
        {
            get
            {
                var lunOriginConfig = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                // The as-cast result is used without a null check, so this requires the original
                // proxy to be a Lun11MConfigurationProxy.
                string retVal = lunOriginConfig.Configuration.Tk17Configuration.PcnConfig.uDialNumb[0].NumberForDial;
                return retVal != null ? retVal : string.Empty;
            }
        }
        #endregion

        #region Second PCN orlan
        /// <summary>
        /// Второй номер ПЦН орлан
        /// </summary>
        public string SecondPCNOrlan
        {
            get
            {
                // Same rules as FirstPCNOrlan, applied to slot 1 of uDialNumb.
                string retVal = ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uDialNumb[1].NumberForDial;
                return retVal != null ? retVal : string.Empty;
            }

            set
            {
                // Stored as given; null later reads back as an empty string.
                ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uDialNumb[1].NumberForDial = value;
                OnPropertyChanged("IsChangedSecondPCNOrlan");
            }
        }

        /// <summary>
        /// Произошли ли изменения в SecondPCNOrlan
        /// </summary>
        public bool IsChangedSecondPCNOrlan
        {
            get
            {
                return !SecondPCNOrlan.Equals(OriginalSecondPCNOrlan);
            }
        }

        /// <summary>
        /// Возвращает оригинальное значение SecondPCNOrlan
        /// </summary>
        public string OriginalSecondPCNOrlan
        {
            get
            {
                var lunOriginConfig = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                // Like slot 0, this needs the original proxy to cast to Lun11MConfigurationProxy
                // because the result is used unchecked.
                string retVal = lunOriginConfig.Configuration.Tk17Configuration.PcnConfig.uDialNumb[1].NumberForDial;
                return retVal != null ? retVal : string.Empty;
            }
        }
        #endregion

        #region Await wait pre dial
        /// <summary>
        /// Ждать «Запрещение ПЦН»
        /// </summary>
        public byte WaitPreDial
        {
            get
            {
                // Plain pass-through of uWaitPreDial; any byte 0–255 is stored unchanged, and no
                // range is checked here.
                return ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uWaitPreDial;
            }

            set
            {
                ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uWaitPreDial = value;
                OnPropertyChanged("IsChangedWaitPreDial");
            }
        }

        /// <summary>
        /// Произошли ли изменения в WaitPreDial
        /// </summary>
        public bool IsChangedWaitPreDial
        {
            get
            {
                // Bytes compare by value, so writing back the original number clears the changed
                // flag.
                return !WaitPreDial.Equals(OriginalWaitPreDial);
            }
        }

        /// <summary>
        /// Возвращает оригинальное значение WaitPreDial
        /// </summary>
        public byte OriginalWaitPreDial
        {
            get
            {
                var lunOriginConfig = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                // Like the other byte originals, this needs the original proxy to cast to
                // Lun11MConfigurationProxy, since the result is used unchecked.
                return lunOriginConfig.Configuration.Tk17Configuration.PcnConfig.uWaitPreDial;
            }
        }
        #endregion

        #region Pause tout
        /// <summary>
        /// Длительность паузы между цифрами
        /// </summary>
        public byte PauseTout
        {
            get
            {
                // The SIM constructor forces this field to 2 on the live configuration, so it
                // starts at 2 whatever value was loaded.
                return ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uPauseTout;
            }

            set
            {
                ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uPauseTout = value;
                OnPropertyChanged("IsChangedPauseTout");
            }
        }

        /// <summary>
        /// Произошли ли изменения в PauseTout
        /// </summary>
        public bool IsChangedPauseTout
        {
            get
            {
                return !PauseTout.Equals(OriginalPauseTout);
            }
        }

        /// <summary>
        /// Возвращает оригинальное значение PauseTout
        /// </summary> 
        public byte OriginalPauseTout
        {
            get
            {
                var lunOriginConfig = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return lunOriginConfig.Configuration.Tk17Configuration.PcnConfig.uPauseTout;
            }
        }
        #endregion

        #region Wait handshake
        /// <summary>
        /// Ожидание квитирования
        /// </summary>
        public byte WaitHandshake
        {
            get
            {
                // Plain pass-through of uWaitHandshake; the constructor leaves this field as
                // loaded.
                return ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uWaitHandshake;
            }

            set
            {
                ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uWaitHandshake = value;
                OnPropertyChanged("IsChangedWaitHandshake");
            }
        }

        /// <summary>
        /// Произошли ли изменения в WaitHandshake
        /// </summary>
        public bool IsChangedWaitHandshake
        {
            get
            {
                return !WaitHandshake.Equals(OriginalWaitHandshake);
            }
        }

        /// <summary>
        /// Возвращает оригинальное значение WaitHandshake
        /// </summary>
        public byte OriginalWaitHandshake
        {
            get
            {
                var lunOriginConfig = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return lunOriginConfig.Configuration.Tk17Configuration.PcnConfig.uWaitHandshake;
            }
        }
        #endregion

        #region Wait KissOff
        /// <summary>
        /// Ждать "Квитирование T326"
        /// </summary>
        public byte WaitKissOff
        {
            get
            {
                // Also forced to 2 by the SIM constructor, so the live value starts at 2.
                return ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uWaitKissOff;
            }

            set
            {
                ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uWaitKissOff = value;
                OnPropertyChanged("IsChangedWaitKissOff");
            }
        }

        /// <summary>
        /// Произошли ли изменения в WaitKissOff
        /// </summary>
        public bool IsChangedWaitKissOff
        {
            get
            {
                return !WaitKissOff.Equals(OriginalWaitKissOff);
            }
        }

        /// <summary>
        /// Возвращает оригинальное значение WaitKissOff
        /// </summary>
        public byte OriginalWaitKissOff
        {
            get
            {
                var lunOriginConfig = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return lunOriginConfig.Configuration.Tk17Configuration.PcnConfig.uWaitKissOff;
            }
        }
        #endregion

        #region Dial attempt
        /// <summary>
        /// Количество попыток дозвона
        /// </summary>
        public byte DialAttempt
        {
            get
            {
                // Stored as given; zero is accepted too, as no minimum is checked here.
                return ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uDialAttempt;
            }

            set
            {
                ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uDialAttempt = value;
                OnPropertyChanged("IsChangedDialAttempt");
            }
        }

        /// <summary>
        /// Произошли ли изменения в DialAttempt
        /// </summary>
        public bool IsChangedDialAttempt
        {
            get
            {
                return !DialAttempt.Equals(OriginalDialAttempt);
            }
        }

        /// <summary>
        /// Возвращает оригинальное значение DialAttempt
        /// </summary>
        public byte OriginalDialAttempt
        {
            get
            {
                var lunOriginConfig = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return lunOriginConfig.Configuration.Tk17Configuration.PcnConfig.uDialAttempt;
            }
        }
        #endregion

        #region KissOff attempt
        /// <summary>
        /// Количество попыток получить квитирование
        /// </summary>
        public byte KissOffAttempt
        {
            get
            {
                // Same pass-through rule as DialAttempt, with no range check.
                return ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uKissOffAttempt;
            }

            set
            {
                ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uKissOffAttempt = value;
                OnPropertyChanged("IsChangedKissOffAttempt");
            }
        }

        /// <summary>
        /// Произошли ли изменения в KissOffAttempt
        /// </summary>
        public bool IsChangedKissOffAttempt
        {
            get
            {
                return !KissOffAttempt.Equals(OriginalKissOffAttempt);
            }
        }

        /// <summary>
        /// Возвращает оригинальное значение KissOffAttempt
        /// </summary>
        public byte OriginalKissOffAttempt
        {
            get
            {
                var lunOriginConfig = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return lunOriginConfig.Configuration.Tk17Configuration.PcnConfig.uKissOffAttempt;
            }
        }
        #endregion

        #region Change imagePath and Update
        /// <summary>
        /// Устанавливает путь к картинке
        /// </summary>
        protected sealed override void ChangeImagePath()
        {
            // Any value of the enabled byte other than exactly 1 selects the red image. Reading
            // Enabled here also syncs the EnableMON bit.
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }

        /// <summary>
        /// Обновить.
        /// </summary>
        public override void Update()
        {
            // UpdateBinding on this instance runs before base.Update, so this class's bindings are
            // refreshed before the base update runs.
            UpdateBinding(this);
            base.Update();
        }
        #endregion
    }
}
