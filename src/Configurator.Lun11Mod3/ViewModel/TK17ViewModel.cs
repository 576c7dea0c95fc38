/*
 * Binds the TK17 console output settings of the configuration to the view. These are an enable
 * flag, dial-mode and line flags packed in PcnConfig.CallSettings, two dial numbers, and several
 * byte timeouts and attempt counts. Each editable property writes straight into the edited
 * configuration and raises its IsChanged notification, and each Original property reads the same
 * field from GetOriginalLunConfigurationProxy for comparison. The operator constructor normalises
 * CallSettings and forces three timeouts before calling CloneTK and Update, and a command copies
 * an operator's two dial numbers into the settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using NorbeRex.Lun11Mod3.Model;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Interfaces;

namespace NorbeRex.Lun11Mod3.ViewModel
{
    public class TK17ViewModel : SimBaseViewModel
    {
        /// <summary>
        /// Null when the model is some other BaseLun11M3ConfigurationProxy; only
        /// IsNotAlternativeTesting checks for that, and every other member that uses it
        /// dereferences it directly.
        /// </summary>
        private Lun11M3ConfigurationProxy ConfigProxy
        {
            get
            {
                return _model as Lun11M3ConfigurationProxy;
            }
        }
        /// <summary>
        /// Model-only constructor: applies none of the CallSettings and timeout defaults and leaves
        /// Operators null.
        /// </summary>
        public TK17ViewModel(BaseLun11M3ConfigurationProxy model)
            : base(model)
        {   
        }
        /// <summary>
        /// Operators are stored first, then the image is chosen from the current Enabled flag, and
        /// only then are the defaults below written.
        /// </summary>
        public TK17ViewModel(BaseLun11M3ConfigurationProxy model, byte simNumber, ObservableCollection<OperatorViewModel> operators)
            : base(model, simNumber)
        {          
            m_Operators = operators;  
            ChangeImagePath();

            /*
             * В пределах диапазона: 070 0007 cons 
             * Call Setup subset             Включено битами: b7-b6-b5-b4-b3----b2-----b1---b0 
             * 00h – Pulse dial,             no record, 425               1             1          11  
             * 10h – DSTN,                   no record, 425               1             1          11  
             * 18h – DSTN,                   no record, no 425            1             0          11
             * 08h – Pulse dial,             no record, no 425            1             0          11 
             * 14h – DTMF,                   record,    425              10             0          11  
             * 1Ch – DTMF,                   record,    no 425           10             0          11  
             * 04h – Pulse dial,             record,    425               1            10          11  
             * 0Ch – Pulse dial,             record,    no 425            1            10          11
             */                             
            if (ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings == 255)
                ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings = 0;
            // The preceding check turns 255 into 0, and this line then forces bits 0 and 1 on
            // while keeping the others: 255 ends as 3, and 0x10 becomes 0x13.
            ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings |= 3;
            // These three timeouts are overwritten on every construction through this overload,
            // replacing loaded values: loss-connect 8, pause 2 seconds, kiss-off wait 2 seconds.
            ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uLossConnectTout = 8;
            ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uPauseTout = 2;
            ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uWaitKissOff = 2;
            // Called only after the forced values are in place; Update then refreshes the
            // bindings.
            ConfigProxy.CloneTK();
            Update();
        }

        #region Operator

        #region Fields
        /// <summary>
        /// Operator presets supplied by the constructor or the Operators setter; the same field
        /// backs Operators.
        /// </summary>
        public ObservableCollection<OperatorViewModel> m_Operators;
        protected CommandViewModel _mReadOperatorSettings;
        private List<string> _operatorName;
        #endregion

        #region Properties
        /// <summary>
        /// Each read rebuilds the names from the current operators and overwrites _operatorName, so
        /// a value assigned through the setter lasts only until the next read; null when no
        /// operators are set.
        /// </summary>
        public List<string> OperatorName
        {
            get
            {
                if (m_Operators != null)
                    return _operatorName = new List<string>(m_Operators.Select(n => n.Name));
                return null;
            }
            set
            {
                _operatorName = value;
            }
        }

        /// <summary>
        /// Name chosen in the view; DoReadOperatorSettings looks it up with an exact,
        /// case-sensitive match.
        /// </summary>
        public string SelectedOperatorName
        {
            get; set;
        }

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

        #region Methods

        #region Command
        /// <summary>
        /// Чтение настроек оператора (команды меню)
        /// </summary>
        public virtual CommandViewModel ReadOperatorSettings
        {
            get
            {
                // Created on first access and reused afterwards, labelled with Language.Use.
                return _mReadOperatorSettings
                       ?? (_mReadOperatorSettings =
                           new CommandViewModel(Language.Use,
                               new RelayCommand(param => DoReadOperatorSettings())));
            }
        }
        #endregion

        /// <summary>
        /// Finds the first operator whose Name equals the selected name and copies its two TK dial
        /// numbers through the FirstPCNOrlan and SecondPCNOrlan setters, which raise the IsChanged
        /// notifications. The explicit notifications then refresh the number fields themselves. An
        /// unmatched or null selection does nothing, and an exception while copying is only printed
        /// to debug output.
        /// </summary>
        protected virtual void DoReadOperatorSettings()
        {
            OperatorViewModel item =
                    m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));

            if (item == null)
                return;
            try
            {
                FirstPCNOrlan = item.TKFirstPCNOrlan;
                SecondPCNOrlan = item.TKSecondPCNOrlan;

                OnPropertyChanged("FirstPCNOrlan");
                OnPropertyChanged("SecondPCNOrlan");
            }
            catch (Exception)
            {
                Debug.Print(Language.OperatorSettingsError);
            }
        }

        #endregion
        #endregion

        public bool IsNotAlternativeTesting
        {
            get
            {
                // False when the model is not a Lun11M3ConfigurationProxy or when alternative
                // testing mode equals 1.
                return ConfigProxy != null && ConfigProxy.Configuration.AltTestingModeEnable != 1;
            }
        }

        // Включить выход на комантный пульт
        public bool Enabled
        {
            get
            {
                // Reading also syncs bit 13 of EnableMON (8 * 1024 = 0x2000) with the TK flag, so
                // this getter writes to the configuration each time it runs; for example EnableMON
                // 0x0001 with TK enabled becomes 0x2001.
                bool result = ConfigProxy.Configuration.Tk17Configuration.enabled == 1;
                if (result)
                    ConfigProxy.Configuration.EnableMON |= 8 * 1024;
                else
                    ConfigProxy.Configuration.EnableMON &= ~(8 * 1024u);
                return result;
            }
            set
            { // ТК запрещен, запрет MON от ТК сбросим
                // Stores 1 or 0 and keeps EnableMON bit 0x2000 matched, the same way the getter
                // does.
                ConfigProxy.Configuration.Tk17Configuration.enabled = (byte)(value ? 1 : 0);
                if (value)
                    ConfigProxy.Configuration.EnableMON |= 8 * 1024;
                else
                    ConfigProxy.Configuration.EnableMON &= ~(8 * 1024u);

                // Rewrites the first of the four channel priority slots that holds 3 to 4 and
                // returns from the setter at that point.
                for (int i = 0; i < 4; i++)
                {
                    if (ConfigProxy.Configuration.ChannelPrior[i] == 3) // T
                    {
                        ConfigProxy.Configuration.ChannelPrior[i] = 4; // OOS (T) <-> OOS (OOS)
                        return;
                    }
                }
                OnPropertyChanged("IsChangedEnabled");
                RaiseUpdated();
            }
        }
        public bool IsChangedEnabled
        { get { return !Enabled.Equals(OriginalEnabled); } }

        // Проверка по оригинальному файлу независимо от других проверок на значение
        public bool OriginalEnabled
        {
            get
            {
                Lun11M3ConfigurationProxy temp = _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy;
                // A missing original proxy reads as false.
                return temp != null && temp.Configuration.Tk17Configuration.enabled == 1;
            }
        }

        // Пульсовый набор
        public bool PulseDial
        {
            get
            {
                // PulseDial is the inverse of bit 0x10 of CallSettings and keeps no state of its
                // own.
                return !DTMFDial;
            }
            set
            { // K3 10h – 0
                // Only true has an effect, clearing bit 0x10; the byte mask needs unchecked
                // because ~16 is a negative int. Both IsChanged notifications are raised because
                // the two properties share the bit.
                if (value)
                {
                    ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings &= unchecked((byte)~16);
                }
                OnPropertyChanged("IsChangedPulseDial");
                OnPropertyChanged("IsChangedDTMFDial");
            }
        }
        public bool IsChangedPulseDial
        { get { return !PulseDial.Equals(OriginalPulseDial); } }

        // Проверка по оригинальному файлу независимо от других проверок на значение
        public bool OriginalPulseDial
        {
            get
            {
                Lun11M3ConfigurationProxy temp = _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy;
                // True when bit 0x10 is clear in the original, mirroring PulseDial; a missing
                // original proxy gives false.
                return temp != null && !((temp.Configuration.Tk17Configuration.PcnConfig.CallSettings & 16) == 16);
            }
        }

        // Dial без записи телефонного номера вызывающего абонента. Посыл тонального номера
        public bool DTMFDial
        {
            // Tone dialing is bit 0x10 of CallSettings: 0x13 reads true, 0x03 reads false.
            get { return (ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings & 16) == 16; }
            set
            {
                // Only true sets the bit; clearing it is done by assigning true to PulseDial.
                if (value)
                    ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings |= 16; // K3 10h – 1
                OnPropertyChanged("IsChangedDTMFDial");
                OnPropertyChanged("IsChangedPulseDial");
            }
        }
        public bool IsChangedDTMFDial
        { get { return !DTMFDial.Equals(OriginalDTMFDial); } }

        // Проверка по оригинальному файлу независимо от других проверок на значение
        public bool OriginalDTMFDial
        {
            get
            {
                Lun11M3ConfigurationProxy temp = _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy;
                return temp != null && (temp.Configuration.Tk17Configuration.PcnConfig.CallSettings & 16) == 16;
            }
        }

        // Занятая линия есть ответ (проверка с ложными вызовами)
        //%%% K5 04h 
        public bool LineBusy
        {
            // LineBusy is bit 0x04 of CallSettings, set on true and cleared on false; for example
            // 0x13 becomes 0x17 when set.
            get { return (ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings & 4) == 4; }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings |= 4;
                }
                else
                {
                    // unchecked is required because ~4 is the negative int -5, which does not fit
                    // a byte constant.
                    ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings &= unchecked((byte)~4);
                }
                OnPropertyChanged("IsChangedLineBusy");
            }
        }
        public bool IsChangedLineBusy
        { get { return !LineBusy.Equals(OriginalLineBusy); } }

        // Проверка по оригинальному файлу независимо от других проверок на значение
        public bool OriginalLineBusy
        {
            get
            {
                Lun11M3ConfigurationProxy temp = _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy;
                return temp != null && (temp.Configuration.Tk17Configuration.PcnConfig.CallSettings & 4) == 4;
            }
        }

        // Ждать сигнал 425 перед передачей 2-ой порции диал. адреса
        //% K5 08h
        public bool Wait425
        {
            // Wait425 is bit 0x08, set and cleared the same way as LineBusy.
            get { return (ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings & 8) == 8; }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings |= 8;
                }
                else
                {
                    ConfigProxy.Configuration.Tk17Configuration.PcnConfig.CallSettings &= unchecked((byte)~8);
                }
                OnPropertyChanged("IsChangedWait425");
            }
        }
        public bool IsChangedWait425
        { get { return !Wait425.Equals(OriginalWait425); } }

        // Проверка по оригинальному файлу независимо от других проверок на значение
        public bool OriginalWait425
        {
            get
            {
                Lun11M3ConfigurationProxy temp = _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy;
                return temp != null && (temp.Configuration.Tk17Configuration.PcnConfig.CallSettings & 8) == 8;
            }
        }

        // Первый  номер дозвонa по выбранной линии. 
        public string FirstPCNOrlan
        {
            get
            {
                // Slot 0 of uDialNumb holds the first number; null is shown as an empty string so
                // the IsChanged comparison always has a string to call Equals on.
                string result = ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uDialNumb[0].NumberForDial;
                return result ?? string.Empty;
            }

            set
            {
                ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uDialNumb[0].NumberForDial = value;
                OnPropertyChanged("IsChangedFirstPCNOrlan");
            }
        }
        /// <summary>
        /// Ordinal string comparison, so the same digits with different spacing count as changed.
        /// </summary>
        public bool IsChangedFirstPCNOrlan
        { get { return !FirstPCNOrlan.Equals(OriginalFirstPCNOrlan); } }

        // Проверка по оригинальному файлу независимо от других проверок на значение
        public string OriginalFirstPCNOrlan
        {
            get
            {
                Lun11M3ConfigurationProxy temp = _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy;
                // The original's null number is also mapped to empty, so both sides of the
                // comparison are strings.
                string result = temp.Configuration.Tk17Configuration.PcnConfig.uDialNumb[0].NumberForDial;
                return result ?? string.Empty;
            }
        }

        // Второй  номер дозвонa
        public string SecondPCNOrlan
        {
            get
            {
                // Slot 1 holds the second number, with the same null-to-empty rule.
                string result = ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uDialNumb[1].NumberForDial;
                return result ?? string.Empty;
            }

            set
            {
                ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uDialNumb[1].NumberForDial = value;
                OnPropertyChanged("IsChangedSecondPCNOrlan");
            }
        }
        public bool IsChangedSecondPCNOrlan
        { get { return !SecondPCNOrlan.Equals(OriginalSecondPCNOrlan); } }

        // Проверка по оригинальному файлу независимо от других проверок на значение
        public string OriginalSecondPCNOrlan
        {
            get
            {
                Lun11M3ConfigurationProxy temp = _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy;
                string result = temp.Configuration.Tk17Configuration.PcnConfig.uDialNumb[1].NumberForDial;
                return result ?? string.Empty;
            }
        }

        // Ожидание перед набором адреса.Время [сек]
        public byte WaitPreDial
        {
            get
            {
                return ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uWaitPreDial;
            }
            set
            {
                // The byte is written as given; no range check happens here.
                ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uWaitPreDial = value;
                OnPropertyChanged("IsChangedWaitPreDial");
            }
        }
        public bool IsChangedWaitPreDial
        { get { return !WaitPreDial.Equals(OriginalWaitPreDial); } }

        // Проверка по оригинальному файлу независимо от других проверок на значение
        public byte OriginalWaitPreDial
        {
            get
            {
                Lun11M3ConfigurationProxy temp = _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy;
                // Read from the original configuration and used only by IsChangedWaitPreDial.
                return temp.Configuration.Tk17Configuration.PcnConfig.uWaitPreDial;
            }
        }

        // Пауза между наборами адреса. Время [сек]
        public byte PauseTout
        {
            get
            {
                return ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uPauseTout;
            }
            set
            {
                ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uPauseTout = value;
                OnPropertyChanged("IsChangedPauseTout");
            }
        }
        public bool IsChangedPauseTout
        { get { return !PauseTout.Equals(OriginalPauseTout); } }

        // Проверка по оригинальному файлу независимо от других проверок на значение
        public byte OriginalPauseTout
        {
            get
            {
                Lun11M3ConfigurationProxy temp = _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy;
                return temp.Configuration.Tk17Configuration.PcnConfig.uPauseTout;
            }
        }

        // Таймаут ожидания второй порции номера вызывающего абонента. Время [сек]
        public byte WaitHandshake
        {
            get
            {
                return ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uWaitHandshake;
            }
            set
            {
                ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uWaitHandshake = value;
                OnPropertyChanged("IsChangedWaitHandshake");
            }
        }
        public bool IsChangedWaitHandshake
        { get { return !WaitHandshake.Equals(OriginalWaitHandshake); } }

        // Проверка по оригинальному файлу независимо от других проверок на значение
        public byte OriginalWaitHandshake
        {
            get
            {
                Lun11M3ConfigurationProxy temp = _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy;
                return temp.Configuration.Tk17Configuration.PcnConfig.uWaitHandshake;
            }
        }

        // Ждать ответ “Отбой” после посылки 2-ой порции ДА после первого тона готовности к отбою. Время [сек]
        public byte WaitKissOff
        {
            get
            {
                return ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uWaitKissOff;
            }
            set
            {
                ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uWaitKissOff = value;
                OnPropertyChanged("IsChangedWaitKissOff");
            }
        }
        public bool IsChangedWaitKissOff
        { get { return !WaitKissOff.Equals(OriginalWaitKissOff); } }

        // Проверка по оригинальному файлу независимо от других проверок на значение
        public byte OriginalWaitKissOff
        {
            get
            {
                Lun11M3ConfigurationProxy temp = _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy;
                return temp.Configuration.Tk17Configuration.PcnConfig.uWaitKissOff;
            }
        }

        // Количество попыток вызова (по линии). Неограниченно =0
        public byte DialAttempt
        {
            get
            {
                return ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uDialAttempt;
            }
            set
            {
                ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uDialAttempt = value;
                OnPropertyChanged("IsChangedDialAttempt");
            }
        }
        public bool IsChangedDialAttempt
        { get { return !DialAttempt.Equals(OriginalDialAttempt); } }

        // Проверка по оригинальному файлу независимо от других проверок на значение
        public byte OriginalDialAttempt
        {
            get
            {
                Lun11M3ConfigurationProxy temp = _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy;
                return temp.Configuration.Tk17Configuration.PcnConfig.uDialAttempt;
            }
        }

        // Количество попыток посылки "Отбой". Неограниченно =0
        public byte KissOffAttempt
        {
            get
            {
                return ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uKissOffAttempt;
            }
            set
            {
                ConfigProxy.Configuration.Tk17Configuration.PcnConfig.uKissOffAttempt = value;
                OnPropertyChanged("IsChangedKissOffAttempt");
            }
        }
        public bool IsChangedKissOffAttempt
        { get { return !KissOffAttempt.Equals(OriginalKissOffAttempt); } }

        // Проверка по оригинальному файлу независимо от других проверок на значение
        public byte OriginalKissOffAttempt
        {
            get
            {
                Lun11M3ConfigurationProxy temp = _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy;
                return temp.Configuration.Tk17Configuration.PcnConfig.uKissOffAttempt;
            }
        }

        protected sealed override void ChangeImagePath()
        {
            // Green when TK output is enabled; because it reads Enabled, this also syncs the
            // EnableMON bit.
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }

        /// <summary>
        /// Refreshes this object's bindings before the base update runs.
        /// </summary>
        public override void Update()
        {
            UpdateBinding(this);
            base.Update();
        }
    }
}
