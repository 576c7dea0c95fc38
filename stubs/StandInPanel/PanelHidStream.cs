// Stand-in for a physical alarm panel: the HID stream of an opened panel. Every output report written is handed
// to the panel, whose answer is the next input report read; reading with no answer pending times out like HID.
using System;
using System.Collections.Generic;
using System.IO;
using HidSharp;

namespace Stubs.StandInPanel
{
    public class PanelHidStream : HidStream
    {
        private readonly PanelHidDevice _device;
        private readonly Queue<byte[]> _answers = new Queue<byte[]>();

        public PanelHidStream(PanelHidDevice device)
            : base(device)
        {
            _device = device;
            ReadTimeout = 3000;
            WriteTimeout = 3000;
        }

        public override int ReadTimeout { get; set; }
        public override int WriteTimeout { get; set; }

        public override void Write(byte[] buffer, int offset, int count)
        {
            CheckPlugged();
            var report = new byte[count];
            Array.Copy(buffer, offset, report, 0, count);
            var answer = _device.Exchange(report);
            lock (_answers)
                _answers.Enqueue(answer);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            CheckPlugged();
            byte[] answer;
            lock (_answers)
            {
                if (_answers.Count == 0)
                    throw new TimeoutException("The operation has timed out.");
                answer = _answers.Dequeue();
            }
            var length = Math.Min(count, answer.Length);
            Array.Copy(answer, 0, buffer, offset, length);
            return length;
        }

        public override void GetFeature(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override void SetFeature(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        private void CheckPlugged()
        {
            if (!_device.Plugged)
                throw new IOException("Device is not connected.");
        }
    }
}
