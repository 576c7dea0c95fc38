/*
 * Presents one numbered fire zone of the configuration to the UI as localized strings, and writes
 * changes back into the configuration proxy's Zones array at index Number - 1. The fire type comes
 * from a fixed lookup keyed by zone position. The line type is read from the working configuration
 * and from the original configuration, and the two are compared to flag unsaved edits. Setting
 * FireLine writes the chosen type into zones 1 and 2, raises OnFireLineChanged for the owning view
 * model, and then recalculates this zone's level table.
 */
using System;
using Configurator.CommonViewModel;
using NorbeRex.SharedResources.Extensions;
using Languages;
using NorbeRex.Lun29C.Model;
using NorbeRex.Lun29C.Model.Enums;
using System.Collections.Generic;

namespace NorbeRex.Lun29C.ViewModel
{
    public class FireZoneViewModel : DecoratorViewModelBase
    {
        private Dictionary<int, string> _fireType;
        private Dictionary<LineType, string> _fireLine;

        static FireZoneViewModel()
        {
        }

        /// <summary>
        /// The as-cast yields null when the model is not a Lun29CConfigurationProxy, which is why
        /// the FireLine and OriginalFireLine getters check for null before reading.
        /// </summary>
        private Lun29CConfigurationProxy ConfigProxy
        {
            get { return _model as Lun29CConfigurationProxy; }
        }

        private Lun29CConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun29CConfigurationProxy; }
        }

        public int Number
        {
            get;
            set;
        }

        public string NumberTxt
        {
            get;
            set;
        }

        /// <summary>
        /// Zones 1 and 2 may choose between the two 2EOL line types, while every higher zone is
        /// offered only NormalOpen. The list shown in the UI is built from the dictionary values in
        /// their insertion order.
        /// </summary>
        public FireZoneViewModel(BaseLun29CConfigurationProxy model, int number)
            :base(model)
        {
            _fireType = new Dictionary<int, string>
                            {
                                { 0, Language.SendFire },
                                { 1, Language.Trouble },
                                { 2, Language.TestButton }
                            };
            FireTypesList = new List<string>(_fireType.Values);

            if (number < 3)
            {
                _fireLine = new Dictionary<LineType, string>
                                {
                                    {LineType.NormalOpen2EOL, Language.LineNormalOpen2EOL},
                                    {LineType.NormalClose2EOL, Language.LineNormalClose2EOL},
                                };
            }
            else
            {
                _fireLine = new Dictionary<LineType, string>
                                {
                                   {LineType.NormalOpen, Language.LineNormalOpen},
                                };
            }
            
           
            FireLinesList = new List<string>(_fireLine.Values);

            Number = number;
            // For example, number 1 gives "1 (254)".
            NumberTxt = string.Format("{0} ({1})", number, number + 253); // 253 = Начало счетчика радиодатчиков в конфигурации
            Update();
        }

        #region Fire type

        public List<string> FireTypesList { get; set; }


        /// <summary>
        /// Uses Number - 1 as the key, so zone 2 maps to Trouble. For Number outside 1..3,
        /// TryGetValue overwrites ft with null.
        /// </summary>
        public string FireType
        {
            get
            {
                string ft = string.Empty;
                _fireType.TryGetValue(Number - 1, out ft);
                return ft;
            }

            // The assigned value is not stored; this only raises the change notification.
            set
            {
                OnPropertyChanged("IsChangedFireType");
            }
        }

        public string OriginalFireType
        {
            get
            {
                string ft = string.Empty;
                _fireType.TryGetValue(Number - 1, out ft);
                return ft;
            }
        }

        public bool IsChangedFireType { get { return !FireType.Equals(OriginalFireType); } }

        #endregion

        #region Fire line

        public event EventHandler OnFireLineChanged;

        public List<string> FireLinesList { get; set; }

        /// <summary>
        /// The logic for calculating levels
        /// </summary>
        private void CalcZoneLevels()
        {
            LineType lt = (LineType)ConfigProxy.Configuration.Zones[Number - 1].Line.Type;

            switch (lt)
            {
                case LineType.NormalOpen:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] {0, 3700, 64694};
                    break;
                case LineType.EOL_NO:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] { 0, 1800, 2200 };
                    break;
                case LineType.EOL_NC:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] { 0, 1800, 2200 };
                    break;
                case LineType.EOL_NO_NC:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] { 0, 1800, 2200 };
                    break;
                default:
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Level = new ushort[] { 1487, 2189, 2891 };
                    break;
            }
        }
        
        public string FireLine
        {
            get
            {
                string fl = Language.LineNormalOpen;
                // When the stored type is missing from _fireLine, TryGetValue replaces the default
                // with null. Zones 3 and up always report LineNormalOpen.
                if (ConfigProxy != null && Number < 3) //Switch only for Zones 1 & 2
                {
                    Lun29CConfiguration config = ConfigProxy.Configuration;
                    _fireLine.TryGetValue((LineType)config.Zones[Number - 1].Line.Type, out fl);
                }
                return fl;
            }

            set
            {
                if (value != null)
                {
                    // Converts the display string back to its LineType through the reverse lookup
                    // on _fireLine.
                    LineType ind = _fireLine.KeyByValue(value);

                    if (ConfigProxy != null)
                    {
                        // Both zone 1 and zone 2 receive the same type, whichever zone this view
                        // model represents.
                        ConfigProxy.Configuration.Zones[0].Line.Type = (byte)ind;
                        ConfigProxy.Configuration.Zones[1].Line.Type = (byte)ind;

                        //notify the main viewmodel that line type has been changed
                        if (OnFireLineChanged != null)
                            OnFireLineChanged(this, new EventArgs());
                    }
                }

                // Raised even when value is null, and before the levels are recalculated.
                OnPropertyChanged("IsChangedFireLine");

                //Recalc the levels
                CalcZoneLevels();
            }
        }

        /// <summary>
        /// Mirrors FireLine but reads the original configuration, so the two can be compared for
        /// the change flag.
        /// </summary>
        public string OriginalFireLine
        {
            get
            {
                string fl = Language.LineNormalOpen;
                if (ConfigProxyOrig != null && Number < 3) //Switch only for Zones 1 & 2
                    _fireLine.TryGetValue((LineType)ConfigProxyOrig.Configuration.Zones[Number - 1].Line.Type, out fl);
                return fl;
            }
        }

        /// <summary>
        /// A null on either side, such as an unmapped line type, is reported as unchanged instead
        /// of being compared.
        /// </summary>
        public bool IsChangedFireLine { get { if (FireLine == null || OriginalFireLine == null) return false; return !FireLine.Equals(OriginalFireLine); } }

        #endregion

        #region Fire Text SMS

        /// <summary>
        /// Both the current and the original SMS text are empty strings, so IsChangedFireTextSms
        /// evaluates to false.
        /// </summary>
        public string FireTextSms
        {
            get
            {
                return string.Empty;
            }
        }

        public string OriginalFireTextSms
        {
            get
            {
                return string.Empty;
            }
        }
        
        public bool IsChangedFireTextSms { get { return !FireTextSms.Equals(OriginalFireTextSms); } }

        #endregion

        /// <summary>
        /// Refreshes every binding of this view model; the constructor calls it once after Number
        /// and the lists are set.
        /// </summary>
        public override void Update() { UpdateBinding(this);}
    }
}
