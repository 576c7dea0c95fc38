/*
 * Finds dial-up (RAS) phonebook entries whose names contain "Orlan", hangs them up or dials them,
 * and pulses a latch pin on CP210x USB devices tied to those entries. GetListRasEntry builds the
 * entry list; RasReconnect passes it to RasDisconnect and then RasConnect. The static OrlanPower
 * maps each entry name to a device path through a dictionary the caller supplies. Every public
 * operation catches exceptions and writes them to debug output instead of throwing, so callers get
 * no signal that a step failed.
 */
using DotRas;
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Net;
using System.Runtime.InteropServices;

namespace NorbeRex.CommonLib.Services
{
    public class RasComunication
    {
        #region WinAPI definition
        [DllImport("CP210xRuntime.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int CP210xRT_WriteLatch(IntPtr handle, byte bMask, byte bLatch);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr CreateFile([MarshalAs(UnmanagedType.LPTStr)] string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr SecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CloseHandle(IntPtr handle);

        const uint GENERIC_READ = 0x80000000;
        const uint GENERIC_WRITE = 0x40000000;
        const uint FILE_ATTRIBUTE_NORMAL = 128;
        const uint OPEN_EXISTING = 3;
        /// <summary>
        /// Same bit value as GENERIC_WRITE, but it goes in the flags argument of CreateFile, not
        /// the access argument, so the two don't clash.
        /// </summary>
        const uint FILE_FLAG_OVERLAPPED = 0x40000000;
        #endregion

        private const string EntryName = "Orlan";

        /// <summary>
        /// Constructor
        /// </summary>
        public RasComunication()
        {
            SerialPort.GetPortNames();
        }

        /// <summary>
        /// Get List Of RasEntry
        /// </summary>
        /// <returns></returns>
        public List<RasEntry> GetListRasEntry()
        {
            List<RasEntry> list = new List<RasEntry>();
            RasPhoneBook phoneBook = new RasPhoneBook();
            phoneBook.Open();
            foreach (RasEntry entry in phoneBook.Entries)
            {
                // String.Contains is ordinal and case-sensitive, so an entry named "orlan-1" is
                // not matched.
                if (entry.Name.Contains(EntryName))
                    list.Add(entry);
            }
            return list;
        }

        /// <summary>
        /// Looks up each entry's active connection in the all-users phonebook and hangs it up if
        /// one exists. If any entry throws, the loop stops and later entries are left connected.
        /// </summary>
        public void RasDisconnect(List<RasEntry> listEntry)
        {
            try
            {
                // try disconnect
                RasDialer dc = new RasDialer();
                dc.Credentials = null;
                dc.EapOptions = new RasEapOptions(false, false, false);
                dc.Options = new RasDialOptions(false, false, false, false, false, false, false, false, false, false);
                foreach (RasEntry entry in listEntry)
                {
                    dc.EntryName = entry.Name;
                    dc.PhoneBookPath = RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.AllUsers);
                    // irrelevant dummy credentials
                    dc.Credentials = new NetworkCredential("Test", "User");
                    RasConnection rdc = RasConnection.GetActiveConnectionByName(entry.Name, dc.PhoneBookPath);
                    if (rdc != null)
                    {
                        rdc.HangUp();
                    }
                }
            }
            catch (Exception E)
            {
                Debug.Print("Exception : " + E.Message);
            }
        }

        /// <summary>
        /// Dial is synchronous and runs entry by entry, so each call waits for its connection to
        /// finish. The first failed dial ends the loop and later entries are not dialled.
        /// </summary>
        public void RasConnect(List<RasEntry> listEntry)
        {
            try
            {
                RasDialer dc = new RasDialer();
                dc.Credentials = null;
                dc.EapOptions = new RasEapOptions(false, false, false);
                dc.Options = new RasDialOptions(false, false, false, false, false, false, false, false, false, false);
                foreach (RasEntry entry in listEntry)
                {
                    dc.EntryName = entry.Name;
                    dc.PhoneBookPath = RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.AllUsers);
                    // irrelevant dummy credentials
                    dc.Credentials = new NetworkCredential("Test", "User");
                    dc.Dial();
                }
            }
            catch (Exception E)
            {
                Debug.Print("Exception : " + E.Message);
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException, which ends all remaining work, if an entry name is missing
        /// from dictionaryConnect.
        /// </summary>
        public static void OrlanPower(List<RasEntry> listEntry, Dictionary<string, string> dictionaryConnect)
        {
            byte stateMask = 1;
            byte state =1;
            try
            {
                // Two passes over all devices: the first writes 1 to latch bit 0 (mask 1) on each
                // device, the second writes 0. Each device therefore sees its pin go high and then
                // low.
                for(int i=0; i<2; i++)
                {
                    foreach (RasEntry entry in listEntry)
                    {
                        IntPtr attachedDeviceHandle = CreateFile(dictionaryConnect[entry.Name], GENERIC_READ | GENERIC_WRITE,0, IntPtr.Zero, OPEN_EXISTING,
                            FILE_FLAG_OVERLAPPED | FILE_ATTRIBUTE_NORMAL, IntPtr.Zero);
                        // -1 is the invalid handle CreateFile returns on failure; that device is
                        // skipped and the others are still written.
                        if (attachedDeviceHandle.ToInt32() == -1)
                            continue;
                        CP210xRT_WriteLatch(attachedDeviceHandle, stateMask, state);
                        CloseHandle(attachedDeviceHandle);
                    }

                    state = 0;
                }
            }
            catch (Exception E)
            {
                string resultMessage = "Хрень с подключением через порт";
                Debug.Print("Exception : " + resultMessage + E.Message);
            }
        }

        /// <summary>
        /// Disconnecting first means Dial starts new sessions instead of acting on connections that
        /// are already up.
        /// </summary>
        public void RasReconnect()
        {
            var listOrlanEntry = GetListRasEntry();
            RasDisconnect(listOrlanEntry);
            RasConnect(listOrlanEntry);
        }
    }
}
