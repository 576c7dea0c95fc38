/*
 * View model for the GPRS settings of one SIM slot, extending SimBaseViewModel with an optional
 * list of operator view models. The one-argument constructor uses SIM 0. The three-argument
 * constructor first runs the two-argument one (ChangeImagePath, CloneGPRS, Update), then stores
 * the operators, selects the first operator name, and clones and updates again. Operator names
 * feed a selection list, and a lazily built command looks up the selected operator by name. Update
 * binds this instance before running the base update.
 */
using System;
using Configurator.CommonViewModel;
using NorbeRex.Granat2.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Language = Languages.Language;

namespace NorbeRex.Granat2.ViewModel
{
    public class GprsViewModel : SimBaseViewModel
    {
        Granat2ConfigurationProxy ConfigProxy { get { return _model as Granat2ConfigurationProxy; } }
        Granat2ConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalLunConfigurationProxy() as Granat2ConfigurationProxy; } }

        /// <summary>
        /// Public field that is also exposed through Operators; it stays null when the view model
        /// is built without operators.
        /// </summary>
        public ObservableCollection<OperatorViewModel> m_Operators;
        protected CommandViewModel _mReadOperatorSettings;

        public GprsViewModel(BaseGranat2ConfigurationProxy model, byte simNumber, ObservableCollection<OperatorViewModel> operators)
            : this(model, simNumber)
        {
            m_Operators = operators;
            OperatorName = new List<string>(m_Operators.Select(n => n.Name));
            // Gives null when the operator list is empty.
            SelectedOperatorName = OperatorName.FirstOrDefault();
            _model.CloneGPRS();
            Update();
        }

        public GprsViewModel(BaseGranat2ConfigurationProxy model, byte simNumber)
            : base(model, simNumber)
        {
            ChangeImagePath();
            _model.CloneGPRS();
            Update();
        }

        public GprsViewModel(BaseGranat2ConfigurationProxy model)
            : this(model, 0)
        {
        }

        #region Operators

        /// <summary>
        /// The getter rebuilds the list from m_Operators on every read, so a value given to the
        /// setter is replaced on the next get; it returns null when there are no operators.
        /// </summary>
        public List<string> OperatorName
        {
            get
            {
                if (m_Operators != null)
                    return _operatorName = new List<string>(m_Operators.Select(n => n.Name)); else
                {
                    return null;
                }
            }
            set
            {
                _operatorName = value;
            }
        }
        public string SelectedOperatorName { get; set; }
        private List<string> _operatorName;

        public ObservableCollection<OperatorViewModel> Operators
        {
            get { return m_Operators; }
            set { m_Operators = value; }
        }
        public virtual CommandViewModel ReadOperatorSettings
        {
            // Created on first access and cached, so every later read returns the same command
            // instance.
            get { return _mReadOperatorSettings ?? (_mReadOperatorSettings = new CommandViewModel(Language.Use, new RelayCommand(param => DoReadOperatorSettings()))); }
        }

        protected virtual void DoReadOperatorSettings()
        {
            // Exact, case-sensitive name match on the selected name; a null selection matches
            // nothing.
            var op = m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));
            // Returns quietly when no operator has the selected name.
            if (op == null) return;
            try
            {
            }
            catch (Exception)
            { 
            }
        }
        #endregion

        /// <summary>
        /// Called from the two-argument constructor. Sealed, so subclasses cannot replace it. The
        /// body is empty, so nothing is changed here.
        /// </summary>
        protected sealed override void ChangeImagePath()
        {
        }

        public override void Update()
        {
            // Binds this instance first, then lets the base class run its own update.
            base.UpdateBinding(this);
            base.Update();
        }

    }
}
