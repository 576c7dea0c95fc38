// Stand-in for a physical alarm panel (LUN-11 / LUN-19 / LUN-21 / GT-Link family) connected by USB HID:
// its identity, flash memory, configuration regions, journal, key register, IMEI and password.
// It is not the panel's firmware; it keeps the state the USB HID commands of usbdevice read and change.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NorbeRex.SharedResources.Enums;

namespace Stubs.StandInPanel
{
    /// <summary>
    /// A panel on the desk: what it is, what it holds, and how it answers access checks.
    /// </summary>
    public class AlarmPanel
    {
        public const int UsbVendorId = 1155;
        public const int Lun11ProductId = 0x5750;
        public const int Lun19ProductId = 0x5751;
        public const int Lun21ProductId = 0x5752;
        public const int GtLinkProductId = 0x5753;

        private readonly List<MemoryBank> _banks = new List<MemoryBank>();

        public AlarmPanel(int productId, DeviceType appId, DeviceType bootId)
        {
            ProductId = productId;
            AppId = (ushort)appId;
            BootId = (ushort)bootId;
            PageSize = 1024;
            Imei = "000000000000000";
            Configuration = new PanelRegion(16 * 1024);
            Users = new PanelRegion(4 * 1024);
            Firmware = new PanelRegion(128 * 1024);
            Journal = new PanelRegion(8 * 1024);
        }

        /// <summary>LUN-11 family panel: internal flash 128 KB at 0x08000000 with 1 KB pages (LUN-11 configuration lives at 0x0801D800).</summary>
        public static AlarmPanel Lun11(DeviceType appId)
        {
            var panel = new AlarmPanel(Lun11ProductId, appId, appId);
            panel.AddMemory(0x08000000, 128 * 1024);
            return panel;
        }

        /// <summary>LUN-19 family panel: configuration, users, firmware and journal kept as separate regions.</summary>
        public static AlarmPanel Lun19(DeviceType appId)
        {
            return new AlarmPanel(Lun19ProductId, appId, appId);
        }

        public int VendorId { get { return UsbVendorId; } }
        public int ProductId { get; private set; }

        public ushort BootId { get; set; }
        public ushort BootVersion { get; set; }
        public ushort BootAppCompatibility { get; set; }
        public ushort AppId { get; set; }
        /// <summary>High byte - major, low byte - minor version.</summary>
        public ushort AppVersion { get; set; }
        public ushort AppConfiguratorCompatibility { get; set; }

        public byte PcnLock { get; set; }
        public uint Key { get; set; }
        public string Imei { get; set; }
        public byte Am11Address { get; set; }
        public bool Armed { get; set; }
        public int Resets { get; private set; }

        /// <summary>Password of the panel; null - the panel has none.</summary>
        public string Password { get; set; }
        private bool _loggedIn;
        public bool AccessGranted { get { return Password == null || _loggedIn; } }

        /// <summary>Flash erase unit.</summary>
        public int PageSize { get; set; }

        public PanelRegion Configuration { get; private set; }
        public PanelRegion Users { get; private set; }
        public PanelRegion Firmware { get; private set; }
        public PanelRegion Journal { get; private set; }

        public void AddMemory(int baseAddress, int size)
        {
            _banks.Add(new MemoryBank(baseAddress, Enumerable.Repeat((byte)0xff, size).ToArray()));
        }

        /// <summary>Bytes of the address-mapped memory, as a programmer reading the chip would see them.</summary>
        public byte[] Peek(int address, int length)
        {
            var bank = FindBank(address, length);
            if (bank == null)
                throw new ArgumentOutOfRangeException("address");
            var result = new byte[length];
            Array.Copy(bank.Data, address - bank.BaseAddress, result, 0, length);
            return result;
        }

        internal bool TryRead(int address, byte[] target, int targetOffset, int length)
        {
            var bank = FindBank(address, 1);
            if (bank == null)
                return false;
            var offset = address - bank.BaseAddress;
            var count = Math.Min(length, bank.Data.Length - offset);
            Array.Copy(bank.Data, offset, target, targetOffset, count);
            for (var i = count; i < length; i++)
                target[targetOffset + i] = 0xff;
            return true;
        }

        /// <summary>Flash programming: a bit can only go from 1 to 0; an erased (0xFF) cell takes the written value.</summary>
        internal bool TryProgram(int address, byte[] source, int sourceOffset, int length)
        {
            var bank = FindBank(address, length);
            if (bank == null)
                return false;
            var offset = address - bank.BaseAddress;
            for (var i = 0; i < length; i++)
                bank.Data[offset + i] &= source[sourceOffset + i];
            return true;
        }

        /// <summary>Erases the flash page that holds the address.</summary>
        internal bool TryErasePage(int address)
        {
            var bank = FindBank(address, 1);
            if (bank == null)
                return false;
            var pageStart = (address - bank.BaseAddress) / PageSize * PageSize;
            var count = Math.Min(PageSize, bank.Data.Length - pageStart);
            for (var i = 0; i < count; i++)
                bank.Data[pageStart + i] = 0xff;
            return true;
        }

        internal bool Login(string password)
        {
            _loggedIn = Password == null || Password == password;
            return _loggedIn;
        }

        /// <summary>Reboot: the login is lost.</summary>
        internal void Reset()
        {
            _loggedIn = false;
            Resets++;
        }

        /// <summary>The panel writes an event into its journal.</summary>
        public void AddJournalRecord(byte[] record)
        {
            Journal.Append(record);
        }

        internal byte[] ImeiBytes()
        {
            return Encoding.ASCII.GetBytes(Imei);
        }

        private MemoryBank FindBank(int address, int length)
        {
            return _banks.FirstOrDefault(b => address >= b.BaseAddress && address - b.BaseAddress + length <= b.Data.Length);
        }

        private sealed class MemoryBank
        {
            public MemoryBank(int baseAddress, byte[] data)
            {
                BaseAddress = baseAddress;
                Data = data;
            }

            public int BaseAddress { get; private set; }
            public byte[] Data { get; private set; }
        }
    }
}
