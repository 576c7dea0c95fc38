using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Configurator.Infrastructure;
using Configurator.Properties;
using Configurator.Services.RemoteConfiguration;
using Configurator.Services.RemoteConfiguration.Enum;
using NorbeRex.Lun11Mod5.ViewModel;
using NorbeRex.SharedResources.Enums;
using Stubs.ControlCentre;
using Stubs.RabbitCloud;
using Xunit;

namespace Configurator.Tests.RemoteConfiguration
{
    /// <summary>
    /// Remote configuration through the control centre, as MainWindowViewModel runs it (DoRemoteOperation,
    /// OnRemoteConfigurationServerNameReceived, ReceiveData, ReceiveDataRs, TransmitRs232), against the stand-in
    /// control centre on 127.0.0.1 that the settings point at.
    /// </summary>
    public class ControlCentreTests
    {
        private const string PanelId = "1234";
        /// <summary>
        /// Code page 1251 encodes the text part of the write command before the raw configuration
        /// bytes are appended to it (607 to 612).
        /// </summary>
        private static readonly Encoding Text = Encoding.GetEncoding(1251);

        private static byte[] Pattern(int length, int seed)
        {
            // Byte i is i * 7 + seed truncated to a byte, so seed 3 gives 3, 10, 17 and so on;
            // different seeds keep data written apart from data already in the panel.
            return Enumerable.Range(0, length).Select(i => (byte)(i * 7 + seed)).ToArray();
        }

        /// <summary>Starts the stand-in and points the settings at it; restores them when disposed.</summary>
        private sealed class ControlCentre : IDisposable
        {
            /// <summary>
            /// Captured when the object is created, before the constructor overwrites the setting,
            /// so Dispose can put the original port back.
            /// </summary>
            private readonly int _port = Settings.Default.ControlCenterPort;
            public readonly ControlCentreServer Server;

            public ControlCentre(RemotePanel panel)
            {
                Server = new ControlCentreServer(panel);
                // Start returns the port the server listens on; storing it in the settings is how
                // every client here finds the server.
                Settings.Default.ControlCenterPort = Server.Start();
                // Clients connect to RemoteConfigurationComputer, so the tests require it to be
                // the loopback address the server runs on.
                Assert.Equal("127.0.0.1", Settings.Default.RemoteConfigurationComputer);
            }

            public void Dispose()
            {
                // The settings are restored before the server goes away, so no later code is left
                // pointing at a closed port.
                Settings.Default.ControlCenterPort = _port;
                Server.Dispose();
            }
        }

        [Fact]
        public void CompanyList_IsReadFromTheControlCentreOfTheSettings_AndIsEmptyWhenItIsUnreachable()
        {
            // as the main window at start (GetListCompanies): the list, or an empty one that sends it to its cache
            var lists = new List<ListCompanies.SecurityCompany[]>();
            // TimeoutMs bounds the wait of the second read, which runs after the server has been
            // disposed.
            var pcn = new ListCompanies.PcnListCompanies { TimeoutMs = 2000 };
            pcn.EventList += (s, e) => lists.Add(e.Value);
            using (var centre = new ControlCentre(new RemotePanel(PanelId, PanelId, 0, 0, new byte[256])))
            {
                centre.Server.Companies["c42"] = "Охрана-Сервис";
                pcn.RunReadList();
            }
            // The server is gone by now, so this read gets no answer and reports an empty list,
            // the case the main window answers with its cache.
            pcn.RunReadList();

            // Each RunReadList raises EventList once: first the server's list, then the empty one.
            Assert.Equal(2, lists.Count);
            Assert.Equal("Охрана-Сервис", Assert.Single(lists[0], c => c.Id == "c42").Name);
            Assert.Empty(lists[1]);
        }

        [Fact]
        public void CompanyList_KeepsNonLatinNamesLongerThanOneReadOfTheAnswer()
        {
            // the answer is longer than one read (16384 bytes), which ends inside a two-byte letter
            var name = new string('Ж', 10000);
            var lists = new List<ListCompanies.SecurityCompany[]>();
            var pcn = new ListCompanies.PcnListCompanies { TimeoutMs = 2000 };
            pcn.EventList += (s, e) => lists.Add(e.Value);
            using (var centre = new ControlCentre(new RemotePanel(PanelId, PanelId, 0, 0, new byte[256])))
            {
                centre.Server.Companies["c4"] = name;
                pcn.RunReadList();
            }

            // The long name must arrive whole, so the letter split between two reads has to be
            // joined again.
            Assert.Equal(name, Assert.Single(Assert.Single(lists)).Name);
        }

        [Fact]
        public void CloudKeys_ShorterThanOneBlock_AreWrittenAndReadBack()
        {
            // LUN-27C's keys block (104 bytes) is shorter than the cloud's first write (512) and read (1024)
            var keys = Pattern(104, 5);
            var read = new byte[104];
            var errors = new List<string>();
            using (var centre = new ControlCentre(new RemotePanel(PanelId, "00A1B2", (byte)DeviceType.Lun27C, 3, new byte[0])))
            {
                var token = centre.Server.CloudToken.Split(';');
                using (var panel = new CloudPanel("127.0.0.1", token[1], token[2], token[0], "lun_00A1B2") { AppId = "160" })
                {
                    Func<RemoteRabbitConfig> remote = () =>
                    {
                        // Each call builds a fresh RemoteRabbitConfig aimed at the panel's device
                        // id and the broker host from the settings; one object writes and another
                        // reads.
                        var r = new RemoteRabbitConfig { DevId = DeviceType.Lun27C };
                        r.Config.DeviceId = panel.DeviceId;
                        r.Config.Host = Settings.Default.CloudServerAddressName;
                        r.EventWorkerException += (s, e) => errors.Add(e.Value);
                        return r;
                    };
                    var writer = remote();
                    // With WriteType 1 the data goes to the panel's users memory, which the check
                    // at 587 reads.
                    writer.WriteType = 1;
                    writer.EndReceiveWrite += (s, e) => { };
                    Assert.True(writer.RunWrite(keys).Wait(30000));
                    var reader = remote();
                    // ReadKeysSize asks for the 104-byte keys block instead of the main
                    // configuration.
                    reader.ReadKeysSize = 104;
                    // Each answer has the kind in byte 0, the address in bytes 1 to 4 and the size
                    // in bytes 5 to 8, with data from byte 9; it is copied into read at its
                    // address.
                    reader.EndReceiveRead += (s, e) => Array.Copy(e.Buffer, 9, read, BitConverter.ToInt32(e.Buffer, 1), BitConverter.ToInt32(e.Buffer, 5));
                    Assert.True(reader.RunRead().Wait(30000));

                    Assert.Empty(errors);
                    Assert.Equal(keys, panel.Users.Take(104));
                    Assert.Equal(keys, read);
                }
            }
        }

        /// <summary>
        /// The service's command chain: control centre → server name → "M" → read/write on the server,
        /// the configuration appended after ":1W" (CheckNeedWriteData, GetConfigurationFromCurrentWorkspace).
        /// </summary>
        private static void RunService(RemoteConfigurationService service, string panelId, byte[] configuration)
        {
            // One socket serves both the control centre and the server; the handler below
            // reconnects it to the server name that arrives.
            var socket = new RemoteConfigurationSocket();
            service.OnServerNameReceived += (s, e) =>
            {
                // Connects to the host named in the answer, on the same port as the control
                // centre.
                socket.Connect(e.Value, Settings.Default.ControlCenterPort);
                // Every answer from the server is analysed first, then GetNextCommand turns its
                // text into the next command; an empty result means nothing more is sent.
                socket.BeginReceive((s2, a) =>
                {
                    service.Analyze(a.Buffer);
                    var next = service.GetNextCommand(Encoding.ASCII.GetString(a.Buffer), service.Type, "", panelId);
                    // The write command carries the configuration as raw bytes right after ":1W",
                    // so its text is encoded and the bytes concatenated.
                    if (next.Contains(":1W"))
                        socket.Send(Text.GetBytes(next).Concat(configuration).ToArray());
                    else if (next != string.Empty)
                        socket.Send(next);
                });
                // The first command to the server is built from e.Value2 of the server-name event.
                socket.Send(Text.GetBytes(service.GetNextCommand(e.Value2, service.Type, "", panelId)));
            };
            socket.Connect(Settings.Default.RemoteConfigurationComputer, Settings.Default.ControlCenterPort);
            // The control-centre exchange is synchronous: the GetConfigurator command is sent, and
            // Analyze of its answer leads to OnServerNameReceived and the handler above.
            socket.Send(service.GetGetConfiguratorCommand("", panelId));
            service.Analyze(socket.Receive());
        }

        [Fact]
        public void RemoteRead_ReturnsThePanelMemoryThroughTheServer()
        {
            var memory = Pattern(600, 3);
            using (var centre = new ControlCentre(new RemotePanel(PanelId, "CP7", (byte)DeviceType.Granat2, 5, (byte[])memory.Clone())))
            {
                var service = new RemoteConfigurationService { Type = RemoteConfigurationType.Read };
                var done = new ManualResetEventSlim();
                byte[] received = null;
                var statuses = new List<string>();
                service.OnChangeStatus += (s, e) => statuses.Add(e.Value);
                service.OnConfigurationReceived += (s, e) => { received = e.Value; done.Set(); };
                // An error also releases the wait, so a failure shows up in the assertions that
                // follow rather than as a timeout.
                service.OnError += (s, e) => done.Set();

                RunService(service, PanelId, null);

                Assert.True(done.Wait(10000), string.Join(" ", centre.Server.Commands));
                Assert.Equal(memory, received);
                // The server sees exactly three commands: GetConfigurator, then "M", then "1R",
                // the last two prefixed with the panel id twice.
                Assert.Equal(new[] { "GetConfigurator:1234", "1234:1234:M", "1234:1234:1R" }, centre.Server.Commands);
                // DeviceParameters starts with the device type byte and holds the memory length,
                // 600, little-endian at offset 19.
                Assert.Equal((byte)DeviceType.Granat2, service.DeviceParameters[0]);
                Assert.Equal(600u, BitConverter.ToUInt32(service.DeviceParameters, 19));
            }
        }

        [Fact]
        public void RemoteWrite_StoresTheConfigurationInThePanel()
        {
            var panel = new RemotePanel(PanelId, "CP7", (byte)DeviceType.Granat2, 5, new byte[600]);
            var configuration = Pattern(600, 11);
            using (var centre = new ControlCentre(panel))
            {
                var service = new RemoteConfigurationService { Type = RemoteConfigurationType.Write };
                var done = new ManualResetEventSlim();
                var accepted = false;
                service.OnWriteAccepted += (s, e) => { accepted = true; done.Set(); };
                service.OnError += (s, e) => done.Set();

                RunService(service, PanelId, configuration);

                Assert.True(done.Wait(10000), string.Join(" ", centre.Server.Commands));
                Assert.True(accepted);
                // panel.Memory is the RemotePanel's own array, so this compares with what the
                // server actually stored.
                Assert.Equal(configuration, panel.Memory);
            }
        }

        [Fact]
        public void UnknownPanel_ReportsDeviceNotPresent()
        {
            using (new ControlCentre(new RemotePanel(PanelId, "CP7", (byte)DeviceType.Granat2, 5, new byte[16])))
            {
                var service = new RemoteConfigurationService { Type = RemoteConfigurationType.Read };
                var errors = new List<RemoteConfigurationError>();
                var closed = 0;
                service.OnError += (s, e) => errors.Add(e.Value);
                service.OnNeedCloseRemoteConfigWindow += (s, e) => closed++;

                // An id the server does not know, "999", gives a single DeviceNotPresent error and
                // one request to close the remote-configuration window.
                RunService(service, "999", null);

                Assert.Equal(RemoteConfigurationError.DeviceNotPresent, Assert.Single(errors));
                Assert.Equal(1, closed);
            }
        }

        /// <summary>
        /// DoRemoteOperation for the panels the socket drives itself (GT-panel): server, device IP/CPID. The program sends
        /// "M" before BeginReceive/BeginTransmit; the tests send it after (StartPanel), since on 127.0.0.1 the answer can
        /// otherwise come before those methods have set _endReceive and the repeat timer their callbacks use.
        /// </summary>
        private static RemoteConfigurationSocket OpenPanel(RemoteConfigurationType type, DeviceType id)
        {
            var service = new RemoteConfigurationService { Type = type };
            var socket = new RemoteConfigurationSocket();
            socket.Connect(Settings.Default.RemoteConfigurationComputer, Settings.Default.ControlCenterPort);
            socket.Send(service.GetGetConfiguratorCommand("", PanelId));
            // Removing the reply's prefix leaves the server host name.
            var server = Encoding.ASCII.GetString(socket.Receive()).Replace("Configurator:SERVER|", "");
            socket.Connect(server, Settings.Default.ControlCenterPort);
            socket.Send("GetDeviceIPorCpId:" + PanelId);
            // Builds "<ip or cpid>:1234:M" from the answer with its prefix removed; StartPanel
            // sends it later.
            var device = Encoding.ASCII.GetString(socket.Receive()).Replace("DeviceIPorCpId|", "") + ":" + PanelId + ":M";
            // The socket reads these three properties when it handles its answers, so they are set
            // before BeginReceive or BeginTransmit.
            socket.DeviceIPorCpId = device;
            socket.TypeRS232 = type.ToString();
            socket.TypeLunDevId = id;
            return socket;
        }

        private static void StartPanel(RemoteConfigurationSocket socket)
        {
            socket.Send(socket.DeviceIPorCpId);
        }

        [Fact]
        public void BlockRead_AssemblesThePanelMemoryFromItsBlocks()
        {
            var memory = Pattern(700, 5);
            using (var centre = new ControlCentre(new RemotePanel(PanelId, "CP7", (byte)DeviceType.Granat2, 5, (byte[])memory.Clone())))
            {
                var socket = OpenPanel(RemoteConfigurationType.Read, DeviceType.Granat2);
                socket.MainConfigurationLength = memory.Length;
                // Blocks of 256 bytes rounded up: (700 + 255) / 256 = 3.
                var blocks = (memory.Length + 255) / 256;
                var hex = new StringBuilder();
                var count = 0;
                var done = new ManualResetEventSlim();
                // as ReceiveDataRs: the blocks' hex from index 24, the "M" answer first
                socket.BeginReceive((s, e) =>
                {
                    var answer = Encoding.ASCII.GetString(e.Buffer);
                    if (answer.StartsWith("Configurator:NEWPACK:C"))
                    {
                        // The 24-character header ends with the block number as two hex digits, so
                        // the third block starts "Configurator:NEWPACK:C02".
                        Assert.Equal("Configurator:NEWPACK:C" + count.ToString("X2"), answer.Substring(0, 24));
                        hex.Append(answer.Substring(24));
                        // The wait ends after the last block; any answer other than a "C" block or
                        // the "M" reply ends it too, and the check at 738 then fails.
                        if (++count == blocks)
                            done.Set();
                    }
                    else if (!answer.StartsWith("Configurator:NEWPACK:M"))
                        done.Set();
                });
                StartPanel(socket);

                Assert.True(done.Wait(10000), string.Join(" ", centre.Server.Commands));
                // Every two hex characters make one byte: byte i comes from characters 2i and 2i +
                // 1.
                var read = Enumerable.Range(0, memory.Length).Select(i => Convert.ToByte(hex.ToString(i * 2, 2), 16)).ToArray();
                Assert.Equal(memory, read);
                socket.Close();
            }
        }

        [Fact]
        public void BlockWrite_StoresTheConfigurationAndAppliesIt()
        {
            var panel = new RemotePanel(PanelId, "CP7", (byte)DeviceType.Granat2, 5, new byte[700]);
            var configuration = Pattern(700, 9);
            using (var centre = new ControlCentre(panel))
            {
                var socket = OpenPanel(RemoteConfigurationType.Write, DeviceType.Granat2);
                var done = new ManualResetEventSlim();
                var progress = new List<double>();
                string error = null;
                // as TransmitRs232: percents until 200 (done), or an error text
                socket.BeginTransmit((s, e) =>
                {
                    // Progress answers are 8-byte doubles; any other length is error text.
                    if (e.Buffer.Length != 8)
                    {
                        error = Encoding.ASCII.GetString(e.Buffer);
                        done.Set();
                        return;
                    }
                    progress.Add(BitConverter.ToDouble(e.Buffer, 0));
                    if (progress.Last() >= 200)
                        done.Set();
                }, configuration);
                StartPanel(socket);

                Assert.True(done.Wait(10000), string.Join(" ", centre.Server.Commands));
                Assert.Null(error);
                Assert.Equal(200.0, progress.Last());
                Assert.True(SpinWait.SpinUntil(() => panel.Applied == 1, 5000)); // ":I" follows the last answer
                Assert.Equal(configuration, panel.Memory);
                socket.Close();
            }
        }

        /// <summary>
        /// LUN-11 mod 5 keys as DoRemoteOperation hands them to the socket (users blocks 1 and 2 joined), to a panel
        /// with firmware <paramref name="version"/>: written as TransmitRs232 follows it (percents until 200), then
        /// read back, <paramref name="block"/> taking each answer apart as ReceiveDataRs does.
        /// </summary>
        private static void WriteAndReadLun11M5Keys(byte version, Action<byte[], RemotePanel, ControlCentreServer> check, Func<byte[], int[], bool> block)
        {
            var images = new Lun11m5DeviceViewModel().Configurations().ToList();
            // Users blocks 1 and 2 joined into one buffer, as the socket gets them for WriteKeys.
            var keys = images[1].Buffer.Concat(images[2].Buffer).ToArray();
            // The panel gets a separate keys array the size of both blocks, apart from its 16-byte
            // memory.
            var panel = new RemotePanel(PanelId, "CP7", (byte)DeviceType.Lun11M5, version, new byte[16], new byte[keys.Length]);
            using (var centre = new ControlCentre(panel))
            {
                var socket = OpenPanel(RemoteConfigurationType.WriteKeys, DeviceType.Lun11M5);
                var done = new ManualResetEventSlim();
                var last = new byte[0];
                // The wait ends at the first answer that is not progress, or at 200; the check at
                // 796 then requires the last answer to be 200.
                socket.BeginTransmit((s, e) => { last = e.Buffer; if (e.Buffer.Length != 8 || BitConverter.ToDouble(e.Buffer, 0) >= 200) done.Set(); }, keys);
                StartPanel(socket);
                Assert.True(done.Wait(10000), string.Join(" ", centre.Server.Commands));
                Assert.Equal(200.0, BitConverter.ToDouble(last, 0));
                socket.Close();

                socket = OpenPanel(RemoteConfigurationType.ReadKeys, DeviceType.Lun11M5);
                // The reader needs both block lengths to know where users block 1 ends and how
                // much to read.
                socket.AdditionalConfigurationLength = images[1].Buffer.Length;
                socket.TwoAdditionalConfigLength = images[2].Buffer.Length;
                // The same event is reused for the read, so it is reset after the write set it.
                done.Reset();
                var lengths = new[] { images[1].Buffer.Length, images[2].Buffer.Length };
                socket.BeginReceive((s, e) => { if (block(e.Buffer, lengths)) done.Set(); });
                StartPanel(socket);
                Assert.True(done.Wait(10000), string.Join(" ", centre.Server.Commands));
                socket.Close();
                // The check runs after both sockets are closed, on the panel's stored keys and the
                // server's command log.
                check(keys, panel, centre.Server);
            }
        }

        [Fact]
        public void Lun11M5Keys_AreWrittenAndReadByAddressWithCrc()
        {
            var read = new List<byte>();
            // ReceiveDataRs: op 3, address, size, result 0, data; done at the end of blocks 1 + 2
            WriteAndReadLun11M5Keys(85, (keys, panel, server) =>
            {
                Assert.Equal(keys, panel.Keys);
                Assert.Equal(keys, read);
                Assert.DoesNotContain(server.Commands, c => c.EndsWith(":c") || c.EndsWith(":w"));
            }, (b, lengths) =>
            {
                // Byte 0 is operation 3 and byte 7 the result 0; the address at 1 must equal the
                // bytes collected so far, so the blocks arrive in order and gap-free.
                Assert.Equal(new byte[] { 3, 0 }, new[] { b[0], b[7] });
                Assert.Equal((uint)read.Count, BitConverter.ToUInt32(b, 1));
                // The data size is a UInt16 at offset 5, and the data starts at byte 8.
                read.AddRange(b.Skip(8).Take(BitConverter.ToUInt16(b, 5)));
                return read.Count == lengths.Sum();
            });
        }

        [Fact]
        public void Lun11M5KeysOfFirmware84_GoBy64ByteWritesAnd256ByteReads()
        {
            var read = new List<byte>();
            // ReceiveDataRs: device type, version, block number at 19, 256 bytes from 20, as many as users block 1 fills
            WriteAndReadLun11M5Keys(84, (keys, panel, server) =>
            {
                // WriteKeys leaves the last 6144 bytes (the second users block, as it counts it) out of the old protocol
                Assert.Equal(keys.Take(keys.Length - 6144), panel.Keys.Take(keys.Length - 6144));
                Assert.All(panel.Keys.Skip(keys.Length - 6144), b => Assert.Equal(0, b));
                Assert.Equal(panel.Keys.Take(read.Count), read);
                Assert.DoesNotContain(server.Commands, c => c.EndsWith(":X"));
            }, (b, lengths) =>
            {
                // In the old protocol byte 19 holds the block number, which is the count read so
                // far divided by 256.
                Assert.Equal(new byte[] { (byte)DeviceType.Lun11M5, 84, (byte)(read.Count / 256) }, new[] { b[0], b[1], b[19] });
                read.AddRange(b.Skip(20).Take(256));
                // Only the length of users block 1 is awaited, so the read can end with more bytes
                // than that block holds.
                return read.Count >= lengths[0];
            });
        }

        [Fact]
        public void SimParamRead_AnswersThePanelsSimData()
        {
            // DoRemoteReadSimParam: "<ip or cpid>:<panel>:X", read by the socket's ReadSimParam, taken apart as ReceiveDataSimParam
            var panel = new RemotePanel(PanelId, "CP7", (byte)DeviceType.Granat2, 5, new byte[16],
                phoneNumberSim1: "+390612345678", iccIdSim1: "8939104520000012345");
            using (var centre = new ControlCentre(panel))
            {
                var socket = OpenPanel(RemoteConfigurationType.ReadSimParam, DeviceType.Granat2);
                // Replaces the trailing "M" of the device command with "X", the SIM-parameter
                // request.
                var command = socket.DeviceIPorCpId.Substring(0, socket.DeviceIPorCpId.Length - 1) + "X";
                socket.DeviceIPorCpId = "ReadSimParam";
                string answer = null;
                var done = new ManualResetEventSlim();
                // The command is sent directly with Send and the single answer is captured by the
                // receive callback.
                socket.BeginReceive((s, e) => { answer = Encoding.ASCII.GetString(e.Buffer); done.Set(); });
                socket.Send(command);

                Assert.True(done.Wait(10000), string.Join(" ", centre.Server.Commands));
                Assert.StartsWith("Configurator:NEWPACK:X08", answer);
                // 104 bytes of hex start after the 24-character header.
                var sim = Enumerable.Range(0, 104).Select(i => Convert.ToByte(answer.Substring(24 + i * 2, 2), 16)).ToArray();
                // Four fields at offsets 0, 32, 52 and 84 with sizes 32, 20, 32 and 20, with the
                // NUL padding trimmed; the two values the panel was given come first and the two
                // unset ones are empty.
                var fields = new[] { 0, 32, 52, 84 }.Zip(new[] { 32, 20, 32, 20 }, (at, size) => Encoding.ASCII.GetString(sim, at, size).TrimEnd('\0'));
                Assert.Equal(new[] { "+390612345678", "8939104520000012345", "", "" }, fields);
                socket.Close();
            }
        }

        [Fact]
        public void BlockRead_OfAnotherDeviceType_IsRefused()
        {
            using (var centre = new ControlCentre(new RemotePanel(PanelId, "CP7", (byte)DeviceType.Granat2, 5, new byte[300])))
            {
                // The socket expects a LUN-11M while the panel reports Granat2.
                var socket = OpenPanel(RemoteConfigurationType.Read, DeviceType.Lun11M);
                socket.MainConfigurationLength = 300;
                var answers = new List<string>();
                var done = new ManualResetEventSlim();
                socket.BeginReceive((s, e) => { answers.Add(Encoding.ASCII.GetString(e.Buffer)); done.Set(); });
                StartPanel(socket);

                Assert.True(done.Wait(10000));
                // The only answer is "DeviceNotCompatible", and no ":C" command reaches the
                // server, so no block is ever requested.
                Assert.Equal(new[] { "DeviceNotCompatible" }, answers);
                Assert.DoesNotContain(centre.Server.Commands, c => c.EndsWith(":C"));
                socket.Close();
            }
        }
    }
}
