/*
 * Binds one SIM slot's settings to the view: the enable flag, the roaming flag, and the access
 * point name, user name and password. The slot is chosen by m_SimNumber from the base class. Each
 * property reads and writes that slot's entry in the working configuration, paired with an
 * Original value from the original-values proxy and an IsChanged flag that compares the two.
 * Changing Enabled also swaps the section's status icon and raises the base class's update
 * notification.
 */
using System;
using NorbeRex.Granat2.Model;

namespace NorbeRex.Granat2.ViewModel
{
    public class SimViewModel : SimBaseViewModel
    {
        // Прокси доступа к конфигурации прибора 
        private Granat2ConfigurationProxy ConfigProxy => _model as Granat2ConfigurationProxy;

        // Прокси доступа к конфигурации прибора 
        // с оригинальными значениями параметров
        private Granat2ConfigurationProxy ConfigProxyOrig =>
            _model.GetOriginalLunConfigurationProxy() as Granat2ConfigurationProxy;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="model"> - прокси</param>
        public SimViewModel(BaseGranat2ConfigurationProxy model)
            : this(model, 0) { }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="model"> - прокси</param>
        /// <param name="simNumber"> - номер sim-карты, с которой будет
        ///                             связан данный класс ViewModel</param>
        public SimViewModel(BaseGranat2ConfigurationProxy model, byte simNumber)
            : base(model, simNumber)
        {
            // Sets the initial status icon from the enable flag already stored for this slot,
            // before any edits.
            ChangeImagePath();
            _model.CloneSim();
        }

        /// <summary>
        /// Смена пиктографической иконки состояния данных раздела
        /// </summary>
        protected override void ChangeImagePath()
        {
            // A nonzero enable value shows the green icon and zero shows the red one.
            ImagePath = (Enabled)
                ? "ok-green.png"
                : "ko-red.png";
        }

        /// <summary>
        /// Запрет всех каналов
        /// </summary>
        private void DisableAllChannels()
        {
        }

        /// <summary>
        /// Работа раздела Sim
        /// </summary>
        public bool Enabled
        {
            // Any nonzero stored value counts as enabled, so a stored 2 reads as true.
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].enable > 0; }
            set
            {
                // Writes are normalized to exactly 1 or 0, so a stored 2 that is read as true and
                // written back becomes 1.
                if (value)
                    ConfigProxy.Configuration.Sims[m_SimNumber].enable = 1;
                else
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].enable = 0;
                }
                // The changed flag is announced first, then the icon is recomputed from the value
                // just written, and RaiseUpdated then lets listeners react to the new state.
                OnPropertyChanged("IsChangedEnabled");
                ChangeImagePath();
                RaiseUpdated();
            }
        }
        public bool OriginalEnabled => ConfigProxyOrig.Configuration.Sims[m_SimNumber].enable > 0;
        public bool IsChangedEnabled => !Enabled.Equals(OriginalEnabled);

        /// <summary>
        /// Роуминг SIM
        /// </summary>
        public bool Roaming
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].work_roaming > 0; }
            // Stores roaming as 1 or 0. Unlike Enabled, it leaves the icon alone and raises no
            // update, only IsChangedRoaming.
            set { if (value) ConfigProxy.Configuration.Sims[m_SimNumber].work_roaming = 1; else ConfigProxy.Configuration.Sims[m_SimNumber].work_roaming = 0; OnPropertyChanged("IsChangedRoaming"); }
        }
        public bool OriginalRoaming => ConfigProxyOrig.Configuration.Sims[m_SimNumber].work_roaming > 0;
        public bool IsChangedRoaming => (!Roaming.Equals(OriginalRoaming));

        /// <summary>
        /// Имя точки доступа Sim
        /// </summary>
        public string APN
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].Apn.Name; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Apn.Name = value;
                OnPropertyChanged("IsChangedAPN");
            }
        }
        /// <summary>
        /// When the original-values proxy is null, the original is an empty string, so any
        /// non-empty current APN counts as changed.
        /// </summary>
        public string OriginalAPN => ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Apn.Name : string.Empty;
        /// <summary>
        /// String Equals is ordinal, so a difference only in letter case still counts as a change.
        /// </summary>
        public bool IsChangedAPN => !APN.Equals(OriginalAPN);

        /// <summary>
        /// Имя пользователя точки доступа Sim
        /// </summary>
        public string UserName
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].Apn.UserName; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Apn.UserName = value;
                OnPropertyChanged("IsChangedUserName");
            }
        }
        public string OriginalUserName => ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Apn.UserName : string.Empty;
        public bool IsChangedUserName => !UserName.Equals(OriginalUserName);

        /// <summary>
        /// Пароль точки доступа Sim
        /// </summary>
        public string Password
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].Apn.Password; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Apn.Password = value;
                OnPropertyChanged("IsChangedPassword");
            }
        }
        /// <summary>
        /// Follows the same null rule as the APN and user name originals.
        /// </summary>
        public string OriginalPassword => ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Apn.Password : string.Empty;
        public bool IsChangedPassword => !Password.Equals(OriginalPassword);

        public override void Update()
        {
            // Bindings on this object are refreshed before the base update runs.
            UpdateBinding(this);
            base.Update();
        }
    }
}
