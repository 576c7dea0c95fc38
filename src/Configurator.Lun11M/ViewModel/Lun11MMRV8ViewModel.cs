/*
 * View model for a module whose on/off state is a single bit (mask 0x00004000) of the
 * configuration's EnableMON word. It builds eight output view models over the same model and shows
 * a green or red status image that follows that bit. Comparing the bit with the original
 * configuration reports whether the user changed it.
 */
namespace NorbeRex.Lun11M.ViewModel
{
    using System.Collections.Generic;
    
    using Lun11.Model;
    using Lun11.ViewModel;
    using Model;

    /// <summary>
    /// MRV8
    /// </summary>
    public class Lun11MMRV8ViewModel : SimBaseViewModel
    {
        /// <summary>
        /// Выходы
        /// </summary>
        public List<Lun11MMRVOutViewModel> Outs { get => m_Outs; protected set => m_Outs = value; }

        /// <summary>
        /// Created at field initialisation, so InitOuts, called from the constructor, can clear and
        /// fill it.
        /// </summary>
        private List<Lun11MMRVOutViewModel> m_Outs = new List<Lun11MMRVOutViewModel>();

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="confProxy">Модель</param>
        public Lun11MMRV8ViewModel(Lun11MConfigurationProxy confProxy)
            : base(confProxy)
        {
            InitOuts();
            ChangeImagePath();
            Update();
        }

        /// <inheritdoc/>
        public override void Update()
        {
            base.Update();
            UpdateBinding(this);
        }

        /// <inheritdoc/>
        protected sealed override void ChangeImagePath()
        {
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }

        /// <summary>
        /// Инициализация выходов
        /// </summary>
        private void InitOuts()
        {
            m_Outs.Clear();

            // Indices run 0 to 7, and each output gets the shared model plus its own index.
            for (int i = 0; i < 8; i++)
                m_Outs.Add(new Lun11MMRVOutViewModel(_model, i));
        }

        /// <summary>
        /// Прокси
        /// </summary>
        private Lun11ConfigurationProxy lun11ConfigurationProxy => _model as Lun11ConfigurationProxy;

        /// <summary>
        /// Включение
        /// </summary>
        public bool Enabled
        {
            // Only bit 14 matters; for example, EnableMON 0x00004001 reads as enabled.
            get => ((lun11ConfigurationProxy.Configuration.EnableMON & 0x00004000) != 0);
            set
            {
                if (value)
                {
                    lun11ConfigurationProxy.Configuration.EnableMON |= 0x00004000;
                }
                else
                {
                    // 0xFFFFBFFF is the complement of the mask, so only bit 14 is cleared;
                    // 0x00004001 becomes 0x00000001.
                    lun11ConfigurationProxy.Configuration.EnableMON &= 0xFFFFBFFF;
                }
                // The image is refreshed before listeners are notified of the change.
                ChangeImagePath();
                RaiseUpdated();
            }
        }

        /// <summary>
        /// Изменено включение
        /// </summary>
        public bool IsChangedEnabled
        {
            // True when the current bit differs from the bit in the original configuration.
            get => !Enabled.Equals(OrirginalEnabled);
        }

        /// <summary>
        /// Исходное включение
        /// </summary>
        public bool OrirginalEnabled
        {
            get
            {
                // Reads the same bit, but from the original configuration rather than the edited
                // one.
                Lun11ConfigurationProxy model = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return ((model.Configuration.EnableMON & 0x00004000) != 0);
            }
        }
    }
}
