// Stands in for the control-centre server (and the PCN server the panels are on) that the configurator's
// RemoteConfigurationSocket / RemoteConfigurationService command. It listens on 127.0.0.1 (an ephemeral port
// unless one is given), holds the panels' memory and answers every command from the request and that memory:
//   "GetConfigurator:<panel>[:<ip>]"  -> "Configurator:SERVER|<address of this server>", empty after "|" for an unknown panel
//                                        (the program and RemoteConfigurationService.Analyze take that for DeviceNotPresent)
//   "GetToken"                        -> "Configurator:TOKEN|" + hex of the AES-128 encrypted CloudToken
//   "GetListCompanies"                -> "Configurator:ListCompanies|" + JSON array of {"Id","Name"} of Companies (UTF-8)
//   "GetDeviceIPorCpId:<panel>"       -> "Configurator:DeviceIPorCpId|<ip or cpid>", empty after "|" for an unknown panel
//                                        (the cloud path strips "Configurator:DeviceIPorCpId|", the socket path only
//                                        "DeviceIPorCpId|": the connection then speaks the block protocol unframed,
//                                        its commands headed "Configurator:<ip or cpid>:<panel>:...")
//   "[Configurator:]<dev>:<panel>:M"  -> "Configurator:NEWPACK:M" + packet number (2 hex) + 30 parameter bytes in hex
//                                        (device type, version, ..., configuration size at 19..22)
//   "<dev>:<panel>:C" + (char)(48+n)  -> "Configurator:NEWPACK:C" + n (2 hex) + 256 bytes of memory from n*256 in hex
//   "<dev>:<panel>:W" + lo hi size + data  -> stores the 32-byte block, "Configurator:NEWPACK:W" + result byte 0
//   "<dev>:<panel>:X" with nothing after it (SIM parameters) -> "Configurator:NEWPACK:X08" + hex of the panel's SIM data:
//                                        phone number (32 bytes), ICCID (20) of SIM 1, then of SIM 2, ASCII, zero-padded
//                                        (the form MainWindowViewModel.ReceiveDataSimParam reads)
//   "<dev>:<panel>:X" + op addr(4) size(2) [data crc32] -> "Configurator:NEWPACK:X" + hex of op, addr, size, result, [data]
//                                        (op 1/3 read main/keys, 2/4 write main/keys; result 5 on a CRC error)
//   "<dev>:<panel>:c" + n             -> "ConfigurationKeys:c" + n + 256 bytes of the keys from n*256 (raw bytes)
//   "<dev>:<panel>:w" + n + 64 bytes + checksum (the 16-bit words from "w" on sum to 0)
//                                     -> stores the block at n*64 in the keys, "ConfigurationKeys:w" + result byte (1: bad sum)
//   "<dev>:<panel>:I"                 -> applies the written configuration (no answer)
//   "<dev>:<panel>:1R", ":1K:<group>", ":1W"+data, ":1w:<group>:"+data -> "Configurator:CONFIG|<hex>",
//                                        "Configurator:KEYS|<group>|<hex>", "Configurator:ACCEPTED"
// Answers to device commands are framed with a 4-byte length (as RemoteConfigurationSocket.EndReceive reads them)
// unless the connection asked "GetDeviceIPorCpId:" first (the socket then reads them raw, ReadConf/WriteConf).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using NorbeRex.CommonLib.Services;
using NorbeRex.CommonLib.Utils;

namespace Stubs.ControlCentre
{
    public class ControlCentreServer : IDisposable
    {
        private const int BlockSize = 256;
        private static readonly Encoding Text = Encoding.GetEncoding(1251);

        private readonly Dictionary<string, RemotePanel> _panels;
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private readonly List<string> _commands = new List<string>();
        private TcpListener _listener;

        public ControlCentreServer(params RemotePanel[] panels)
        {
            _panels = panels.ToDictionary(p => p.PanelId);
        }

        public IPAddress Address { get; private set; }

        public int Port { get; private set; }

        /// <summary>Cloud (RabbitMQ) token answered to "GetToken": "company;broker user;password" (.ci/run creates the user).</summary>
        public string CloudToken { get; set; } = "c42;configurator;configurator-cloud";

        /// <summary>Security companies answered to "GetListCompanies": id to name.</summary>
        public IDictionary<string, string> Companies { get; } = new Dictionary<string, string>();

        /// <summary>Heads of the commands received ("GetConfigurator:1234", "CP7:1234:M", "CP7:1234:C", ...).</summary>
        public IList<string> Commands
        {
            get { lock (_commands) return _commands.ToList(); }
        }

        public int Start(int port = 0)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            var endPoint = (IPEndPoint)_listener.LocalEndpoint;
            Address = endPoint.Address;
            Port = endPoint.Port;
            new Thread(AcceptLoop) { IsBackground = true }.Start();
            return Port;
        }

        public void Dispose()
        {
            _listener?.Stop();
            lock (_clients)
                foreach (var client in _clients)
                    client.Close();
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    var client = _listener.AcceptTcpClient();
                    lock (_clients) _clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private class Connection
        {
            public Socket Socket;
            public bool Raw;
        }

        private void Serve(TcpClient client)
        {
            var connection = new Connection { Socket = client.Client };
            var pending = new List<byte>();
            var buffer = new byte[65536];
            try
            {
                while (true)
                {
                    var read = connection.Socket.Receive(buffer);
                    if (read <= 0)
                        break;
                    pending.AddRange(buffer.Take(read));
                    int used;
                    while (pending.Count > 0 && (used = Handle(connection, pending.ToArray())) > 0)
                        pending.RemoveRange(0, used);
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                client.Close();
            }
        }

        /// <summary>
        /// Handles the first command of <paramref name="data"/>; returns its length, 0 while it is incomplete.
        /// </summary>
        private int Handle(Connection connection, byte[] data)
        {
            var text = Text.GetString(data);
            if (text.StartsWith("GetConfigurator:"))
            {
                var panelId = text.Substring("GetConfigurator:".Length).Split(':')[0].TrimEnd('\0');
                Log("GetConfigurator:" + panelId);
                Send(connection.Socket, "Configurator:SERVER|" + (_panels.ContainsKey(panelId)
                    ? ((IPEndPoint)connection.Socket.LocalEndPoint).Address.ToString()
                    : string.Empty), false);
                return data.Length;
            }
            if (text.StartsWith("GetToken"))
            {
                Log("GetToken");
                Send(connection.Socket, "Configurator:TOKEN|" + Hex(new AES128CryptService().EncryptBytes(Text.GetBytes(CloudToken))), false);
                return data.Length;
            }
            if (text.StartsWith("GetListCompanies"))
            {
                Log("GetListCompanies");
                var list = JsonConvert.SerializeObject(Companies.Select(c => new { Id = c.Key, Name = c.Value }));
                connection.Socket.Send(Encoding.UTF8.GetBytes("Configurator:ListCompanies|" + list));
                return data.Length;
            }
            if (text.StartsWith("GetDeviceIPorCpId:"))
            {
                var panelId = text.Substring("GetDeviceIPorCpId:".Length).TrimEnd('\0');
                Log("GetDeviceIPorCpId:" + panelId);
                connection.Raw = true;
                RemotePanel found;
                Send(connection.Socket, "Configurator:DeviceIPorCpId|" + (_panels.TryGetValue(panelId, out found) ? found.DeviceIPorCpId : string.Empty), false);
                return data.Length;
            }

            // "[Configurator:]<dev>:<panel>:<command>..."
            var first = Array.IndexOf(data, (byte)':', text.StartsWith("Configurator:") ? "Configurator:".Length : 0);
            var second = first < 0 ? -1 : Array.IndexOf(data, (byte)':', first + 1);
            if (second < 0 || second + 1 >= data.Length)
                return 0;
            var head = Text.GetString(data, 0, second + 2);
            var panelKey = Text.GetString(data, first + 1, second - first - 1);
            var at = second + 2; // after the command letter
            RemotePanel panel;
            if (!_panels.TryGetValue(panelKey, out panel))
            {
                Log(head);
                Answer(connection, "Configurator:ERROR|DeviceNotPresent");
                return data.Length;
            }
            switch ((char)data[second + 1])
            {
                case 'M':
                    Log(head);
                    Answer(connection, "Configurator:NEWPACK:M00" + Hex(Parameters(panel)));
                    return at;
                case 'C':
                {
                    if (data.Length < at + 1)
                        return 0;
                    Log(head);
                    var block = data[at] - 48;
                    Answer(connection, "Configurator:NEWPACK:C" + block.ToString("X2") + Hex(ReadMemory(panel.Memory, block * BlockSize, BlockSize)));
                    return at + 1;
                }
                case 'W':
                {
                    if (data.Length < at + 3 || data.Length < at + 3 + data[at + 2])
                        return 0;
                    Log(head);
                    var address = data[at] | (data[at + 1] << 8);
                    var size = data[at + 2];
                    WriteMemory(panel.Memory, address, data, at + 3, size);
                    Answer(connection, "Configurator:NEWPACK:W" + (char)0);
                    return at + 3 + size;
                }
                case 'X':
                    if (data.Length == at)
                    {
                        Log(head);
                        Answer(connection, "Configurator:NEWPACK:X08" + Hex(SimParameters(panel)));
                        return at;
                    }
                    return HandleBlock(connection, panel, head, data, at);
                case 'c':
                {
                    if (data.Length < at + 1)
                        return 0;
                    Log(head);
                    var block = new List<byte>(Text.GetBytes("ConfigurationKeys:c")) { data[at] };
                    block.AddRange(ReadMemory(panel.Keys, data[at] * BlockSize, BlockSize));
                    Answer(connection, block.ToArray());
                    return at + 1;
                }
                case 'w':
                {
                    if (data.Length < at + 67)
                        return 0;
                    Log(head);
                    ushort sum = 0;
                    for (var i = second + 1; i < at + 67; i += 2)
                        sum += BitConverter.ToUInt16(data, i);
                    if (sum == 0)
                        WriteMemory(panel.Keys, data[at] * 64, data, at + 1, 64);
                    Answer(connection, Text.GetBytes("ConfigurationKeys:w" + (char)(sum == 0 ? 0 : 1)));
                    return at + 67;
                }
                case 'I':
                    Log(head);
                    lock (panel) panel.Applied++;
                    return at;
                case '1':
                    return HandleService(connection, panel, data, second + 2);
            }
            Log(head);
            Answer(connection, "Configurator:ERROR|SendTrouble");
            return data.Length;
        }

        /// <summary>"X" + op, address (4), size (2) [+ data + CRC32]: read or write of a memory block by address.</summary>
        private int HandleBlock(Connection connection, RemotePanel panel, string head, byte[] data, int at)
        {
            if (data.Length < at + 7)
                return 0;
            var op = data[at];
            var address = BitConverter.ToUInt32(data, at + 1);
            var size = BitConverter.ToUInt16(data, at + 5);
            var memory = op == 1 || op == 2 ? panel.Memory : panel.Keys;
            var answer = new List<byte> { op };
            answer.AddRange(BitConverter.GetBytes(address));
            answer.AddRange(BitConverter.GetBytes(size));
            int length;
            if (op == 2 || op == 4)
            {
                length = at + 7 + size + 4;
                if (data.Length < length)
                    return 0;
                var crc = new Crc32().fast_crc32(data, at + 7, size);
                var ok = crc == BitConverter.ToUInt32(data, at + 7 + size);
                if (ok)
                    WriteMemory(memory, (int)address, data, at + 7, size);
                answer.Add((byte)(ok ? 0 : 5));
            }
            else
            {
                length = at + 7;
                answer.Add(0);
                answer.AddRange(ReadMemory(memory, (int)address, size));
            }
            Log(head);
            Answer(connection, "Configurator:NEWPACK:X" + Hex(answer.ToArray()));
            return length;
        }

        /// <summary>":1R", ":1K:&lt;group&gt;", ":1W" + data, ":1w:&lt;group&gt;:" + data.</summary>
        private int HandleService(Connection connection, RemotePanel panel, byte[] data, int at)
        {
            if (data.Length < at + 1)
                return 0;
            var head = Text.GetString(data, 0, at + 1);
            switch ((char)data[at])
            {
                case 'R':
                    Log(head);
                    Answer(connection, "Configurator:CONFIG|" + Hex(ReadMemory(panel.Memory, 0, panel.Memory.Length)));
                    return at + 1;
                case 'W':
                    if (data.Length < at + 1 + panel.Memory.Length)
                        return 0;
                    Log(head);
                    WriteMemory(panel.Memory, 0, data, at + 1, panel.Memory.Length);
                    Answer(connection, "Configurator:ACCEPTED");
                    return at + 1 + panel.Memory.Length;
                case 'K':
                {
                    var group = Text.GetString(data, at + 1, data.Length - at - 1).TrimStart(':').TrimEnd('\0');
                    Log(head + ":" + group);
                    Answer(connection, "Configurator:KEYS|" + group + "|" + Hex(ReadMemory(panel.Keys, 0, panel.Keys.Length)));
                    return data.Length;
                }
                case 'w':
                {
                    // ":1w:<group>:" + keys
                    var end = Array.IndexOf(data, (byte)':', at + 2);
                    if (end < 0 || data.Length < end + 1 + panel.Keys.Length)
                        return 0;
                    Log(head + ":" + Text.GetString(data, at + 2, end - at - 2));
                    WriteMemory(panel.Keys, 0, data, end + 1, panel.Keys.Length);
                    Answer(connection, "Configurator:ACCEPTED");
                    return end + 1 + panel.Keys.Length;
                }
            }
            Log(head);
            Answer(connection, "Configurator:ERROR|SendTrouble");
            return data.Length;
        }

        /// <summary>The 30 bytes of the "M" answer: device type, version, configuration size at 19..22.</summary>
        private static byte[] Parameters(RemotePanel panel)
        {
            var parameters = new byte[30];
            parameters[0] = panel.DeviceType;
            parameters[1] = panel.Version;
            Array.Copy(BitConverter.GetBytes((uint)panel.Memory.Length), 0, parameters, 19, 4);
            return parameters;
        }

        /// <summary>Phone number (32 bytes) and ICCID (20) of SIM 1, then of SIM 2, ASCII, zero-padded.</summary>
        private static byte[] SimParameters(RemotePanel panel)
        {
            var fields = new[] { panel.PhoneNumberSim1, panel.IccIdSim1, panel.PhoneNumberSim2, panel.IccIdSim2 };
            var sizes = new[] { 32, 20, 32, 20 };
            var sim = new List<byte>();
            for (var i = 0; i < fields.Length; i++)
                sim.AddRange(Encoding.ASCII.GetBytes(fields[i]).Concat(new byte[sizes[i]]).Take(sizes[i]));
            return sim.ToArray();
        }

        /// <summary>Memory from <paramref name="address"/>; beyond its end the flash reads erased (0xFF).</summary>
        private static byte[] ReadMemory(byte[] memory, int address, int size)
        {
            var result = Enumerable.Repeat((byte)0xFF, size).ToArray();
            lock (memory)
                if (address < memory.Length)
                    Array.Copy(memory, address, result, 0, Math.Min(size, memory.Length - address));
            return result;
        }

        /// <summary>Stores a block; what lies beyond the memory is dropped.</summary>
        private static void WriteMemory(byte[] memory, int address, byte[] data, int offset, int size)
        {
            lock (memory)
                if (address < memory.Length)
                    Array.Copy(data, offset, memory, address, Math.Min(size, memory.Length - address));
        }

        private void Answer(Connection connection, string answer)
        {
            Answer(connection, Text.GetBytes(answer));
        }

        private void Answer(Connection connection, byte[] answer)
        {
            Send(connection.Socket, answer, !connection.Raw);
        }

        private static void Send(Socket socket, string answer, bool framed)
        {
            Send(socket, Text.GetBytes(answer), framed);
        }

        private static void Send(Socket socket, byte[] payload, bool framed)
        {
            socket.Send(framed ? BitConverter.GetBytes(payload.Length).Concat(payload).ToArray() : payload);
        }

        private void Log(string head)
        {
            lock (_commands) _commands.Add(head);
        }

        private static string Hex(byte[] data)
        {
            return string.Concat(data.Select(b => b.ToString("X2")));
        }
    }
}
