using System.Diagnostics;
using NorbeRex.Granat2.Model;

namespace NorbeRex.Granat2.ViewModel
{
    #region Базовый класс sim-карт

    /// <summary>
    /// Базовый класс sim-карт
    /// </summary>
    public class SimBaseViewModel : Granat2ViewModelBase
    {
        protected byte m_SimNumber;

        private const string SimNumberMustPositive = "simNumber must be positive";

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="model"> - прокси</param>
        public SimBaseViewModel(BaseGranat2ConfigurationProxy model)
            : this(model, 0) { }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="model"> - прокси</param>
        /// <param name="simNumber"> - номер sim-карты, с которой будет
        ///                             связан данный класс ViewModel</param>
        public SimBaseViewModel(BaseGranat2ConfigurationProxy model, byte simNumber)
            : base(model)
        {
            Debug.Assert(simNumber >= 0, SimNumberMustPositive);
            m_SimNumber = simNumber;
        }

        /// <summary>
        /// Удалить конечный разделитель
        /// </summary>
        /// <returns></returns>
        protected static string GetPhoneNumber(string number)
        {
            return number == null
                ? string.Empty
                : number.TrimEnd(new[] { ';' });
        }

        /// <summary>
        /// Добавить конечный разделитель
        /// </summary>
        /// <returns></returns>
        protected static string SetPhoneNumber(string number)
        {
            return number + ";";
        }

        /// <summary>
        /// Смена пиктографическойиконки состояния данных раздела
        /// </summary>
        protected virtual void ChangeImagePath()
        {
        }

        /// <summary>
        /// Обновление данных на представлении
        /// </summary>
        public override void Update()
        {
            ChangeImagePath();
            RaiseRefreshed();
        }
    }

    #endregion
}
