using System;
using System.Collections.ObjectModel;
using Configurator.CommonViewModel;
using NorbeRex.SharedResources.Enums;

namespace Configurator.ViewModel
{
    /// <summary>
    /// Event journal read from a device (LUN-19, LUN-11M3 family), one EventRecordViewModel per record.
    /// A record is 16 bytes: index (uint32 LE), day, month, year since 2000, hour, minute, second,
    /// Contact ID event code (uint16 LE, shown in hex: 0x1130 = "E130", 0x3130 = "R130"),
    /// group, zone (uint16 LE), object number low byte. A record of 0xFF bytes (erased flash) or 0x00 bytes ends the journal.
    /// </summary>
    public class JournalViewModel : ViewModelBase
    {
        public const int RecordSize = 16;

        public JournalViewModel(byte[] journal, DeviceType deviceId) : base(Languages.Language.EventJournal)
        {
            DeviceId = deviceId;
            Records = new ObservableCollection<EventRecordViewModel>();
            if (journal == null)
                return;

            for (int offset = 0; offset + RecordSize <= journal.Length; offset += RecordSize)
            {
                if (IsEmpty(journal, offset))
                    break;
                Records.Add(Parse(journal, offset, Records.Count + 1));
            }
        }

        public DeviceType DeviceId { get; }

        public ObservableCollection<EventRecordViewModel> Records { get; }

        private static bool IsEmpty(byte[] journal, int offset)
        {
            bool allFf = true, allZero = true;
            for (int i = 0; i < RecordSize; i++)
            {
                allFf &= journal[offset + i] == 0xFF;
                allZero &= journal[offset + i] == 0x00;
            }
            return allFf || allZero;
        }

        private static EventRecordViewModel Parse(byte[] journal, int offset, int number)
        {
            var code = BitConverter.ToUInt16(journal, offset + 10);
            var qualifier = (code >> 12) == 3 ? "R" : "E";
            return new EventRecordViewModel
            {
                Number = number,
                Index = BitConverter.ToUInt32(journal, offset),
                EventDate = string.Format("{0:00}.{1:00}.{2:0000}", journal[offset + 4], journal[offset + 5], 2000 + journal[offset + 6]),
                EventTime = string.Format("{0:00}:{1:00}:{2:00}", journal[offset + 7], journal[offset + 8], journal[offset + 9]),
                Code = (code & 0x0FFF).ToString("X3"),
                CIDCode = qualifier + (code & 0x0FFF).ToString("X3"),
                GroupNo = journal[offset + 12],
                ZoneNo = BitConverter.ToUInt16(journal, offset + 13),
                ObjectNo = journal[offset + 15].ToString()
            };
        }
    }
}
