/*
 * Value type pairing an event type with a byte offset, a code string and optional extra text,
 * which defaults to empty.
 */
using NorbeRex.SharedResources.Enums;

namespace NorbeRex.CommonLib.Model
{
    public struct LunCodeMap
    {
        public EventTypes TypeEvent;
        public byte OffSet;
        public string CIDCode;
        private string _additionalInfo;

        public LunCodeMap(EventTypes typeEvent, byte ofset, string code, string additionalInfo = "")
        {
            TypeEvent = typeEvent;
            OffSet = ofset;
            CIDCode = code;
            _additionalInfo = additionalInfo;
        }

        public string AdditionalInfo
        {
            get { return _additionalInfo; }
            set { _additionalInfo = value; }
        }
    }
}
