/*
 * Keeps the editable list of default network operators. The constructor copies the given operators
 * into new OperatorViewModel instances, the commands add a blank operator or remove the selected
 * one, and SaveToFile writes the whole list as XML. Selection is tracked by name in
 * SelectedOperator, and by item and index in lstSelectedItem and ListSelectedIndex. Update resets
 * the item and index to the first entry and refreshes bindings, both after loading and after each
 * deletion. Adding an operator selects it by name but does not call Update.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Configurator.CommonViewModel;
using NorbeRex.SharedResources;

namespace Configurator.ViewModel
{
    public sealed class DefaultOperatorsViewModel : ViewModelBase
    {
        private CommandViewModel _newOperatorCommand;
        private CommandViewModel _deleteOperatorCommand;
        private string _selectedOperator;
        /// <summary>
        /// This is the bound list that the commands edit in place. As an ObservableCollection, it
        /// notifies the view of adds and removes by itself, and it is also what SaveToFile
        /// serializes.
        /// </summary>
        private readonly ObservableCollection<OperatorViewModel> _operators = new ObservableCollection<OperatorViewModel>();
        private int _listSelectedIndex = 0;
        private OperatorViewModel _lstSelectedItem = null;

        public string SelectedOperator
        {
            get { return _selectedOperator; }
            set { _selectedOperator = value; }
        }

        public ObservableCollection<OperatorViewModel> OperatorsList
        {
            get { return _operators; }
        }

        public List<string> NetworkTypesList { get; set; }

        /// <summary>
        /// Every text field starts empty, DHCP starts off, and the name is the localized
        /// new-operator label. Several added operators therefore share one name, and
        /// SelectedOperator cannot tell them apart.
        /// </summary>
        private void AddNewOperator()
        {
            OperatorsList.Add(new OperatorViewModel
            {
                Name = Languages.Language.NewOperator,
                FirstIP = "",
                SecondIP = "",
                FirstPort = "",
                SecondPort = "",
                NetworkType = "",
                APN = "",
                CSDFirstPCNOrlan = "",
                CSDSecondPCNOrlan = "",
                CSDFirstQueryOrlan = "",
                CSDSecondQueryOrlan = "",
                VoiceFirstPCNOrlan = "",
                VoiceSecondPCNOrlan = "",
                VoiceFirstQueryOrlan = "",
                VoiceSecondQueryOrlan = "",
                ThirdIP = "",
                ThirdPort = "",
                LanComFirstIP = "",
                LanComFirstPort = "",
                LanComSecondIP = "",
                LanComSecondPort = "",
                LanComIP = "",
                LanComGateWay = "",
                LanComSubNetMask = "",
                PrimaryDNS = "",
                SecondaryDNS = "",
                TKFirstPCNOrlan = "",
                TKSecondPCNOrlan = "",
                DHCP = false,
                RemoteUpdateAPN = "",
                UserName = "",
                UpdateUserName = "",
                Password = "",
                UpdatePassword = ""
            });
            OnPropertyChanged("OperatorsList");
            //выбор последнего оператора
            var op = OperatorsList.LastOrDefault();
            if(op == null)
                return;
            SelectedOperator = op.Name;
            OnPropertyChanged("SelectedOperator");
        }

        public CommandViewModel NewOperatorCommand
        {
            get
            {
                // Returns the stored command if one is set, and otherwise a command bound to
                // AddNewOperator.
                return _newOperatorCommand 
                    ?? new CommandViewModel(Languages.Language.Add, new RelayCommand(param => AddNewOperator()));
            }
        }

        public CommandViewModel DeleteOperatorCommand
        {
            get
            {
                return _deleteOperatorCommand ?? new CommandViewModel(Languages.Language.Delete, new RelayCommand(param => DeleteOperator()));
            }
        }

        /// <summary>
        /// Removes whichever item lstSelectedItem holds, and then Update moves the selection back
        /// to the first operator.
        /// </summary>
        private void DeleteOperator()
        {
            OperatorsList.Remove(_lstSelectedItem);
            Update();
        }
        
        public DefaultOperatorsViewModel(IEnumerable<OperatorViewModel> operators)
        {
            // Only UDP and TCP are offered. Loaded operators with a VPN network type are mapped
            // onto UDP below.
            NetworkTypesList = new List<string>
            {
                Languages.Language.UDP, 
                Languages.Language.TCP
            };
            
            #region Загрузка операторов

            // With no operators, the constructor stops here, leaving an empty list and no
            // selection.
            if (operators == null)
                return;

            foreach (var @operator in operators)
            {
                // NetworkType is dereferenced for every operator, so it must not be null. Any
                // value containing "VPN", such as "VPN1", becomes the UDP label, and other values
                // pass through unchanged.
                string nt = @operator.NetworkType;

                if (nt.Contains("VPN"))
                    nt = Languages.Language.UDP;

                // A new view model is built for each source operator, so later edits change this
                // list's items and not the objects passed in.
                OperatorsList.Add(new OperatorViewModel
                {
                    APN = @operator.APN,
                    DisplayName = @operator.DisplayName,
                    CSDFirstPCNOrlan = @operator.CSDFirstPCNOrlan,
                    CSDFirstQueryOrlan = @operator.CSDFirstQueryOrlan,
                    CSDSecondPCNOrlan = @operator.CSDSecondPCNOrlan,
                    CSDSecondQueryOrlan = @operator.CSDSecondQueryOrlan,
                    FirstIP = @operator.FirstIP,
                    FirstPort = @operator.FirstPort,
                    SecondIP = @operator.SecondIP,
                    SecondPort = @operator.SecondPort,
                    VoiceFirstPCNOrlan = @operator.VoiceFirstPCNOrlan,
                    VoiceFirstQueryOrlan = @operator.VoiceFirstQueryOrlan,
                    VoiceSecondPCNOrlan = @operator.VoiceSecondPCNOrlan,
                    VoiceSecondQueryOrlan = @operator.VoiceSecondQueryOrlan,
                    Name = @operator.Name,
                    Image = @operator.Image,
                    IsUndo = @operator.IsUndo,
                    NetworkType = nt,
                    ThirdIP = @operator.ThirdIP,
                    ThirdPort = @operator.ThirdPort,
                    LanComFirstIP = @operator.LanComFirstIP,
                    LanComFirstPort = @operator.LanComFirstPort,
                    LanComGateWay = @operator.LanComGateWay,
                    LanComIP = @operator.LanComIP,
                    LanComSecondIP = @operator.LanComSecondIP,
                    LanComSecondPort = @operator.LanComSecondPort,
                    LanComSubNetMask = @operator.LanComSubNetMask,
                    PrimaryDNS = @operator.PrimaryDNS,
                    SecondaryDNS = @operator.SecondaryDNS,
                    TKFirstPCNOrlan = @operator.TKFirstPCNOrlan,
                    TKSecondPCNOrlan = @operator.TKSecondPCNOrlan,
                    DHCP = @operator.DHCP,
                    RemoteUpdateAPN = @operator.RemoteUpdateAPN,
                    UserName = @operator.UserName,
                    UpdateUserName = @operator.UpdateUserName,
                    Password = @operator.Password,
                    UpdatePassword = @operator.UpdatePassword
                });
            }
            //выбор первого оператора
            var item = OperatorsList.FirstOrDefault();
            // An empty source sequence also leaves no selection and skips Update.
            if(item == null)
                return;

            SelectedOperator = item.Name;
            OnPropertyChanged("SelectedOperator");
            Update();

            #endregion
        }

        /// <summary>
        /// Метод сохраняет настройки операторов в папку Defaults.
        /// </summary>
        public void SaveToFile()
        {
            XmlSerializer ser = null;

            // The serializer is built for the runtime type of the list,
            // ObservableCollection<OperatorViewModel>.
            ser = new XmlSerializer(OperatorsList.GetType());
            // The target is Defaults\Operators.xml beside the executing assembly. FileMode.Create
            // overwrites an existing file, and FileShare.None blocks other access while writing. A
            // missing Defaults folder makes the FileStream constructor throw.
            using (var opStream =
                    new FileStream(
                        Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) +
                        @"\Defaults\Operators.xml",
                        FileMode.Create, FileAccess.Write, FileShare.None))
            {
                ser.Serialize(opStream, OperatorsList);
            }
            
        }

        /// <summary>
        /// This is the index bound to the list control. Its setter raises no change notification;
        /// only Update announces it.
        /// </summary>
        public int ListSelectedIndex
        {
            get { return _listSelectedIndex; }
            set { _listSelectedIndex = value; }
        }

        public OperatorViewModel lstSelectedItem
        {
            get { return _lstSelectedItem; }
            set { _lstSelectedItem = value; }
        }

        /// <summary>
        /// Resets the index to 0 and takes the first operator as lstSelectedItem, since the loop
        /// breaks after one pass. After loading or deleting, the first entry is therefore selected;
        /// on an empty list the loop does not run.
        /// </summary>
        public override void Update()
        {
            _listSelectedIndex = 0;
            OnPropertyChanged("ListSelectedIndex");
            foreach (var item in OperatorsList)
            {
                _lstSelectedItem = item;
                OnPropertyChanged("lstSelectedItem");
                break;
            }
            // This object's bindings are refreshed last, after both selection values are set.
            base.UpdateBinding(this); 
        }
    }
}
