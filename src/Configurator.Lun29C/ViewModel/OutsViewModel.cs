/*
 * Drives the outputs page. It holds two OutViewModel rows and a list of OutViewModelSpectraParadox
 * rows whose count depends on SJumpers. It also exposes sixteen panel-output checkboxes stored as
 * the bits of OutsPGM. Row events come back through OnTypeChanged, OnNumPmChanged and
 * OnNumSpectrChanged, which move the list selection and refresh the bindings. Each checkbox has a
 * live value from ConfigProxy, an original value from the original proxy, and an IsChanged flag
 * that compares the two. SJumpers also decides which panel is visible and which panel outputs are
 * enabled.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using NorbeRex.Lun29C.Model;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun29C.ViewModel
{
    public class OutsViewModel : SimBaseViewModel
    {
        /// <summary>
        /// Working configuration; every property below reads it and the setters write it.
        /// </summary>
        private Lun29CConfigurationProxy ConfigProxy => _model as Lun29CConfigurationProxy;
        /// <summary>
        /// Pre-edit configuration, read only by the Original panel properties.
        /// </summary>
        private Lun29CConfigurationProxy ConfigProxyOrig => _model.GetOriginalLunConfigurationProxy() as Lun29CConfigurationProxy;

        private List<OutViewModel> m_Outs;
        /// <summary>
        /// Rows for the main outputs; CalculateOutsCount replaces this list with new rows.
        /// </summary>
        public List<OutViewModel> Outs
        {
            get { return m_Outs; }
            protected set { m_Outs = value; }
        }

        /// <summary>
        /// Replaced with new rows on every Update.
        /// </summary>
        private List<OutViewModelSpectraParadox> _outsSpectraParadox;
        public List<OutViewModelSpectraParadox> OutsSpectraParadox
        {
            get { return _outsSpectraParadox; }
            protected set { _outsSpectraParadox = value; }
        }

        /// <summary>
        /// _trg and _trgOn are toggles shared by all rows. They start at 0, and each handler acts
        /// only when its counter rises above 0, then resets it to -1. Trace: 0→1 acts, -1→0 skips,
        /// 0→1 acts. So only every other event is handled, starting with the first.
        /// </summary>
        private int _trg = 0;
        /// <summary>
        /// Backing index of ListSelectedIndex; the row event handlers also set it directly.
        /// </summary>
        private int _selectedIndex = 0;
        /// <summary>
        /// Backing index of ListSelectSpectraInd; OnNumSpectrChanged also sets it directly.
        /// </summary>
        private int _selectSpectraInd = 0;
        private int _trgOn = 0;

        public OutsViewModel(BaseLun29CConfigurationProxy model)
            : base(model)
        {
            // Creates the rows, then calls CloneOut and the base Update. The override below, which
            // builds the Spectra rows, is not called directly here.
            CalculateOutsCount();
            _model.CloneOut();
            base.Update();
        }

        /// <summary>
        /// Shows red when the model is not a Lun29C proxy or when no output has a nonzero Type, and
        /// green as soon as one output does.
        /// </summary>
        protected override void ChangeImagePath()
        {
            var configuration = _model as Lun29CConfigurationProxy;
            if (configuration == null)
            {
                ImagePath = "ko-red.png";
                return;
            }

            var configured = false;

            foreach (var IO in configuration.Configuration.Outs)
                if (IO.Type != 0)
                {
                    configured = true;
                    break;
                }

            ImagePath = configured ? "ok-green.png" : "ko-red.png";
        }
        
        /// <summary>
        /// Fixed at two rows; derived classes can override this to change the count.
        /// </summary>
        protected virtual void CalculateOutsCount()
        {
            const int count = 2;

            CreateDefaultListOutViewModel(count);
        }

        /// <summary>
        /// Replaces Outs with new rows for indexes 0 to count-1 and subscribes this object to each
        /// row's type and PM events.
        /// </summary>
        protected virtual void CreateDefaultListOutViewModel(int count)
        {
            Outs = new List<OutViewModel>();

            for (int i = 0; i < count; i++)
            {
                OutViewModel outModel = new OutViewModel(_model, i);
                outModel.EventTypeChanged += OnTypeChanged;
                outModel.EventNumPmChanged += OnNumPmChanged;
                Outs.Add(outModel);
            }
        }

        /// <summary>
        /// Selects the row index carried by the event and notifies the view, without calling
        /// UpdateBinding.
        /// </summary>
        private void OnTypeChanged(object sender, GenericEventArgs<int> e)
        {
            _selectedIndex = e.Value;
            OnPropertyChanged("ListSelectedIndex");
        }

        /// <summary>
        /// Handles only every other event (see _trg); a handled event selects the row it carries
        /// and runs UpdateBinding.
        /// </summary>
        private void OnNumPmChanged(object sender, GenericEventArgs<int> e)
        {
            _trg++;
            if (_trg > 0)
            {
                _trg = -1;
                _selectedIndex = e.Value;
                OnPropertyChanged("ListSelectedIndex");
                UpdateBinding(this);
            }
        }

        public int ListSelectedIndex
        {
            get { return _selectedIndex; }
            // Writing the index also runs UpdateBinding on this object.
            set
            {
                _selectedIndex = value;
                UpdateBinding(this);
            }
        }

        private OutViewModel _lstSelectedItem;
        /// <summary>
        /// Plain holder without change notification; Update sets the backing field and raises the
        /// notification itself.
        /// </summary>
        public OutViewModel lstSelectedItem
        {
            get { return _lstSelectedItem; }
            set { _lstSelectedItem = value; }
        }

        public int ListSelectSpectraInd
        {
            get { return _selectSpectraInd; }
            set
            {
                _selectSpectraInd = value;
                UpdateBinding(this);
            }
        }

        private OutViewModelSpectraParadox _lstSelectSpectraItem;
        public OutViewModelSpectraParadox lstSelectSpectraItem
        {
            get { return _lstSelectSpectraItem; }
            set { _lstSelectSpectraItem = value; }
        }

        /// <summary>
        /// Same every-other-event gate as OnNumPmChanged, using _trgOn; a handled event selects the
        /// Spectra row index it carries.
        /// </summary>
        private void OnNumSpectrChanged(object sender, GenericEventArgs<int> e)
        {
            _trgOn++;
            if (_trgOn > 0)
            {
                _trgOn = -1;
                _selectSpectraInd = e.Value;
                OnPropertyChanged("ListSelectSpectraInd");
                UpdateBinding(this);
            }
        }

        /// <summary>
        /// Panel output n (0-based) is disabled when SJumpers is 0 and n is above 3, which leaves
        /// only 0 to 3, or when n equals either mainNumPM entry. Example: SJumpers 1 with mainNumPM
        /// {5, 9} disables EnablePanelOut6 and EnablePanelOut10.
        /// </summary>
        private bool GetEnableOuts(byte n)
        {
            Lun29CConfiguration lun29C = ConfigProxy.Configuration;

            if (lun29C.SJumpers == 0 && n > 3)
                return false;

            byte numPM1 = lun29C.mainNumPM[0];
            byte numPM2 = lun29C.mainNumPM[1];
            for (int i = 0; i < 18; i++)
            {
                if (numPM1 == n || numPM2 == n)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Column width as text: 27 only when SJumpers is 3, otherwise 0, so the extra column takes
        /// no space.
        /// </summary>
        public string WidthSatelCol
        {
            get
            {
                return ConfigProxy.Configuration.SJumpers == 3 ? "27" : "0";
            }
        }
        /// <summary>
        /// Returns Visibility value names as text, tied to the same SJumpers 3 check as the width.
        /// </summary>
        public string VisibilitySatelCol
        {
            get
            {
                return ConfigProxy.Configuration.SJumpers == 3 ? "Visible" : "Collapsed";
            }
        }
        /// <summary>
        /// The sixteen EnablePanelOut properties map their 1-based names to 0-based n.
        /// </summary>
        public bool EnablePanelOut1
        {
            get { return GetEnableOuts(0); }
        }
        public bool EnablePanelOut2
        {
            get { return GetEnableOuts(1); }
        }
        public bool EnablePanelOut3
        {
            get { return GetEnableOuts(2); }
        }
        public bool EnablePanelOut4
        {
            get { return GetEnableOuts(3); }
        }
        public bool EnablePanelOut5
        {
            get { return GetEnableOuts(4); }
        }
        public bool EnablePanelOut6
        {
            get { return GetEnableOuts(5); }
        }
        public bool EnablePanelOut7
        {
            get { return GetEnableOuts(6); }
        }
        public bool EnablePanelOut8
        {
            get { return GetEnableOuts(7); }
        }
        public bool EnablePanelOut9
        {
            get { return GetEnableOuts(8); }
        }
        public bool EnablePanelOut10
        {
            get { return GetEnableOuts(9); }
        }
        public bool EnablePanelOut11
        {
            get { return GetEnableOuts(10); }
        }
        public bool EnablePanelOut12
        {
            get { return GetEnableOuts(11); }
        }
        public bool EnablePanelOut13
        {
            get { return GetEnableOuts(12); }
        }
        public bool EnablePanelOut14
        {
            get { return GetEnableOuts(13); }
        }
        public bool EnablePanelOut15
        {
            get { return GetEnableOuts(14); }
        }
        public bool EnablePanelOut16
        {
            get { return GetEnableOuts(15); }
        }

        /// <summary>
        /// Tests bit ofset of OutsPGM. With OutsPGM = 0x0005, bits 0 and 2 are set, so PanelOut1
        /// and PanelOut3 are true.
        /// </summary>
        private bool GetPanelOutValue(int ofset)
        {
            return 0 < (ConfigProxy.Configuration.OutsPGM & (1 << ofset));
        }
        /// <summary>
        /// Sets or clears one bit, then refreshes bindings. Example: from 0x0005, ofset 3 with true
        /// gives 0x000D, and false again gives 0x0005. Offsets run 0 to 15 for the sixteen
        /// checkboxes.
        /// </summary>
        public void SetPanelOutValue(ushort ofset, bool value)
        {
            if (value)
            {
                ConfigProxy.Configuration.OutsPGM |= (ushort)(1 << ofset);
            }
            else
            {
                ConfigProxy.Configuration.OutsPGM &= (ushort)~(1 << ofset);
            }

            this.UpdateBinding(this);
        }

        /// <summary>
        /// Same bit test, run on the original configuration.
        /// </summary>
        private bool GetPanelOutOriginal(int ofset)
        {
            return 0 < (ConfigProxyOrig.Configuration.OutsPGM & (1 << ofset));
        }
        public bool PanelOut1
        {
            get { return GetPanelOutValue(0); }
            // Each PanelOut setter writes its bit, then notifies its IsChanged flag so the marker
            // follows the edit.
            set { SetPanelOutValue(0, value); OnPropertyChanged("IsChangedPanelOut1"); }
        }
        public bool OriginalPanelOut1
        {
            get { return GetPanelOutOriginal(0); }
        }
        /// <summary>
        /// Each IsChanged flag is true when the live bit differs from the original bit.
        /// </summary>
        public bool IsChangedPanelOut1
        {
            get { return !PanelOut1.Equals(OriginalPanelOut1); }
        }
        public bool PanelOut2
        {
            get { return GetPanelOutValue(1); }
            set { SetPanelOutValue(1, value); OnPropertyChanged("IsChangedPanelOut2"); }
        }
        public bool OriginalPanelOut2
        {
            get { return GetPanelOutOriginal(1); }
        }
        public bool IsChangedPanelOut2
        {
            get { return !PanelOut2.Equals(OriginalPanelOut2); }
        }
        public bool PanelOut3
        {
            get { return GetPanelOutValue(2); }
            set { SetPanelOutValue(2, value); OnPropertyChanged("IsChangedPanelOut3"); }
        }
        public bool OriginalPanelOut3
        {
            get { return GetPanelOutOriginal(2); }
        }
        public bool IsChangedPanelOut3
        {
            get { return !PanelOut3.Equals(OriginalPanelOut3); }
        }
        public bool PanelOut4
        {
            get { return GetPanelOutValue(3); }
            set { SetPanelOutValue(3, value); OnPropertyChanged("IsChangedPanelOut4"); }
        }
        public bool OriginalPanelOut4
        {
            get { return GetPanelOutOriginal(3); }
        }
        public bool IsChangedPanelOut4
        {
            get { return !PanelOut4.Equals(OriginalPanelOut4); }
        }
        public bool PanelOut5
        {
            get { return GetPanelOutValue(4); }
            set { SetPanelOutValue(4, value); OnPropertyChanged("IsChangedPanelOut5"); }
        }
        public bool OriginalPanelOut5
        {
            get { return GetPanelOutOriginal(4); }
        }
        public bool IsChangedPanelOut5
        {
            get { return !PanelOut5.Equals(OriginalPanelOut5); }
        }
        public bool PanelOut6
        {
            get { return GetPanelOutValue(5); }
            set { SetPanelOutValue(5, value); OnPropertyChanged("IsChangedPanelOut6"); }
        }
        public bool OriginalPanelOut6
        {
            get { return GetPanelOutOriginal(5); }
        }
        public bool IsChangedPanelOut6
        {
            get { return !PanelOut6.Equals(OriginalPanelOut6); }
        }
        public bool PanelOut7
        {
            get { return GetPanelOutValue(6); }
            set { SetPanelOutValue(6, value); OnPropertyChanged("IsChangedPanelOut7"); }
        }
        public bool OriginalPanelOut7
        {
            get { return GetPanelOutOriginal(6); }
        }
        public bool IsChangedPanelOut7
        {
            get { return !PanelOut7.Equals(OriginalPanelOut7); }
        }
        public bool PanelOut8
        {
            get { return GetPanelOutValue(7); }
            set { SetPanelOutValue(7, value); OnPropertyChanged("IsChangedPanelOut8"); }
        }
        public bool OriginalPanelOut8
        {
            get { return GetPanelOutOriginal(7); }
        }
        public bool IsChangedPanelOut8
        {
            get { return !PanelOut8.Equals(OriginalPanelOut8); }
        }
        public bool PanelOut9
        {
            get { return GetPanelOutValue(8); }
            set { SetPanelOutValue(8, value); OnPropertyChanged("IsChangedPanelOut9"); }
        }
        public bool OriginalPanelOut9
        {
            get { return GetPanelOutOriginal(8); }
        }
        public bool IsChangedPanelOut9
        {
            get { return !PanelOut9.Equals(OriginalPanelOut9); }
        }
        public bool PanelOut10
        {
            get { return GetPanelOutValue(9); }
            set { SetPanelOutValue(9, value); OnPropertyChanged("IsChangedPanelOut10"); }
        }
        public bool OriginalPanelOut10
        {
            get { return GetPanelOutOriginal(9); }
        }
        public bool IsChangedPanelOut10
        {
            get { return !PanelOut10.Equals(OriginalPanelOut10); }
        }
        public bool PanelOut11
        {
            get { return GetPanelOutValue(10); }
            set { SetPanelOutValue(10, value); OnPropertyChanged("IsChangedPanelOut11"); }
        }
        public bool OriginalPanelOut11
        {
            get { return GetPanelOutOriginal(10); }
        }
        public bool IsChangedPanelOut11
        {
            get { return !PanelOut11.Equals(OriginalPanelOut11); }
        }
        public bool PanelOut12
        {
            get { return GetPanelOutValue(11); }
            set { SetPanelOutValue(11, value); OnPropertyChanged("IsChangedPanelOut12"); }
        }
        public bool OriginalPanelOut12
        {
            get { return GetPanelOutOriginal(11); }
        }
        public bool IsChangedPanelOut12
        {
            get { return !PanelOut12.Equals(OriginalPanelOut12); }
        }
        public bool PanelOut13
        {
            get { return GetPanelOutValue(12); }
            set { SetPanelOutValue(12, value); OnPropertyChanged("IsChangedPanelOut13"); }
        }
        public bool OriginalPanelOut13
        {
            get { return GetPanelOutOriginal(12); }
        }
        public bool IsChangedPanelOut13
        {
            get { return !PanelOut13.Equals(OriginalPanelOut13); }
        }
        public bool PanelOut14
        {
            get { return GetPanelOutValue(13); }
            set { SetPanelOutValue(13, value); OnPropertyChanged("IsChangedPanelOut14"); }
        }
        public bool OriginalPanelOut14
        {
            get { return GetPanelOutOriginal(13); }
        }
        public bool IsChangedPanelOut14
        {
            get { return !PanelOut14.Equals(OriginalPanelOut14); }
        }
        public bool PanelOut15
        {
            get { return GetPanelOutValue(14); }
            set { SetPanelOutValue(14, value); OnPropertyChanged("IsChangedPanelOut15"); }
        }
        public bool OriginalPanelOut15
        {
            get { return GetPanelOutOriginal(14); }
        }
        public bool IsChangedPanelOut15
        {
            get { return !PanelOut15.Equals(OriginalPanelOut15); }
        }
        public bool PanelOut16
        {
            get { return GetPanelOutValue(15); }
            set { SetPanelOutValue(15, value); OnPropertyChanged("IsChangedPanelOut16"); }
        }
        public bool OriginalPanelOut16
        {
            get { return GetPanelOutOriginal(15); }
        }
        public bool IsChangedPanelOut16
        {
            get { return !PanelOut16.Equals(OriginalPanelOut16); }
        }
        /// <summary>
        /// SJumpers 0 and 3 show the DSC panel, and 1 and 2 show the Spectra panel; any other value
        /// shows neither.
        /// </summary>
        public bool IsDscVisible
        {
            get
            {
                byte bpanelType = ConfigProxy.Configuration.SJumpers;
                return bpanelType == 0 || bpanelType == 3;
            }
        }

        public bool IsSpectraVisible
        {
            get
            {
                byte bpanelType = ConfigProxy.Configuration.SJumpers;
                return bpanelType == 1 || bpanelType == 2;
            }
        }

        public override void Update()
        {
            // Creates new OutViewModel rows, replacing those from any earlier call.
            CalculateOutsCount();

            // Acts on the first row only; on an empty list nothing is selected.
            foreach (OutViewModel outModel in Outs)
            {
                // Assigns Zone to itself to run its setter with the current value.
                outModel.Zone = outModel.Zone;
                _lstSelectedItem = outModel;
                OnPropertyChanged("lstSelectedItem");
                break;
            }

            OutsSpectraParadox = new List<OutViewModelSpectraParadox>();
            // Two Spectra rows when SJumpers is 1, and five for any other value, including 0 and
            // 3, where the Spectra panel is hidden.
            int numZones = (ConfigProxy.Configuration.SJumpers == 1) ? (2) : (5);

            for (int i = 0; i < numZones; i++)
            {
                OutViewModelSpectraParadox outModel = new OutViewModelSpectraParadox(_model, i);
                // Each Spectra row reports slot edits back through OnNumSpectrChanged.
                outModel.EventNumSpectraChanged += OnNumSpectrChanged;
                OutsSpectraParadox.Add(outModel);
            }

            // Preselects the first Spectra row; the notification raised names lstSelectedItem.
            foreach (OutViewModelSpectraParadox outSpecModel in OutsSpectraParadox)
            {
                _lstSelectSpectraItem = outSpecModel;
                OnPropertyChanged("lstSelectedItem");
                break;
            }

            // Refreshes bindings after both lists are rebuilt, then runs the base update.
            UpdateBinding(this);

            base.Update();
        }
    }
}
