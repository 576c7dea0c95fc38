/*
 * Holds the fields of one logged event for display: index, object number, group, zone, codes, and
 * the date and time as text.
 */
using Configurator.CommonViewModel;

namespace Configurator.ViewModel
{
    /// <summary>
    /// None of the setters calls OnPropertyChanged, so a view shows the values present when it
    /// binds. Later assignments appear only after the binding is refreshed.
    /// </summary>
    public class EventRecordViewModel : ViewModelBase
    {
        private string _code;
        private string _evetTime;
        private uint _index;
        private string _objectNo;
        private int _zone;
        private string _codeMessage;
        private string _eventDate;
        private string _cidCode;
        private int _groupNo;

        /// <summary>
        /// Number is stored separately from Index and is not derived from it here.
        /// </summary>
        public int Number { get; set; }

        public EventRecordViewModel()
        {
        }

        public uint Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public string ObjectNo
        {
            get { return _objectNo; }
            set { _objectNo = value; }
        }

        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public int GroupNo
        {
            get { return _groupNo; }
            set { _groupNo = value; }
        }

        public int ZoneNo
        {
            get { return _zone; }
            set { _zone = value; }
        }

        public string CodeMessage
        {
            get { return _codeMessage; }
            set { _codeMessage = value; }
        }

        public string CIDCode
        {
            get { return _cidCode; }
            set { _cidCode = value; }
        }

        public string EventDate
        {
            get { return _eventDate; }
            set { _eventDate = value; }
        }

        public string EventTime
        {
            get { return _evetTime; }
            set { _evetTime = value; }
        }
    }
}
