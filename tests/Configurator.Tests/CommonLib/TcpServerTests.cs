/*
 * Runs the TCP server against a real loopback socket, with the test acting as the panel through a
 * TcpClient. PanelPacket builds a panel frame: a 16-bit big-endian length, two tag bytes, the
 * 4-byte CPID and the AES-encrypted, zero-padded payload. ReadExactly collects a whole reply, and
 * FreePort picks a port for the server to listen on. Each fact attaches its event handlers before
 * StartSocket, sends a device-info frame first so the server registers the client, and then sends
 * a configuration block. The test waits on ManualResetEventSlim because the server raises its
 * events on its own threads, and StopSocket sits in finally so a failed assertion does not leave
 * the port listening.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NorbeRex.CommonLib.Infrastucture.Server;
using NorbeRex.CommonLib.Model;
using NorbeRex.CommonLib.Services;
using NorbeRex.SharedResources.Enums;
using Xunit;

namespace Configurator.Tests.CommonLib
{
    public class TcpServerTests
    {
        /// <summary>
        /// Fixed CPID sent in every panel frame; the first test checks that the server hands these
        /// same four bytes back as the client's CpIdbytes.
        /// </summary>
        private static readonly byte[] CpId = { 0x0A, 0x0B, 0x0C, 0x0D };

        /// <summary>
        /// A panel's answer as it travels over TCP: length (big endian), "PA", CPID, AES blocks.
        /// </summary>
        private static byte[] PanelPacket(byte[] plain, int usefulLength)
        {
            // Rounds the payload up to whole 16-byte AES blocks: 12 bytes become 16, and the
            // 518-byte block answer becomes (518 + 15) / 16 * 16 = 528; the added bytes stay zero.
            var padded = new byte[(plain.Length + 15) / 16 * 16];
            Array.Copy(plain, padded, plain.Length);
            var encrypted = new AES128CryptService().EncryptBytes(padded);
            // The length field counts the useful payload plus the CPID and 4 + 1 more bytes, not
            // the padded cipher text: 12 gives 21, and 518 gives 527, sent as 0x02 0x0F. Only the
            // low 16 bits fit in the two length bytes.
            var length = usefulLength + CpId.Length + 4 + 1;
            return new[] { (byte)(length >> 8), (byte)length, (byte)'P', (byte)'A' }.Concat(CpId).Concat(encrypted).ToArray();
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            // Stream.Read may return fewer bytes than asked, so the loop keeps reading until count
            // bytes have arrived; a zero return means the peer closed the connection, and throwing
            // keeps the test from comparing a half-filled buffer.
            for (var read = 0; read < count;)
            {
                var n = stream.Read(buffer, read, count - read);
                if (n == 0) throw new EndOfStreamException();
                read += n;
            }
            return buffer;
        }

        private static int FreePort()
        {
            // Binding port 0 lets the operating system choose a free port; the probe is stopped at
            // once so that the server can bind the same number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Fact]
        public void PanelConnects_ServerAsksPassword_AndCollectsAConfigurationBlock()
        {
            var server = ServerProviderFactory.GetServerProvider(SockType.TCP, FreePort(), IPAddress.Loopback, false);
            server.PackageManager = new PackageManager(new AES128CryptService(), false);
            Client connected = null;
            ConfigPacket block = null;
            var connectedEvent = new ManualResetEventSlim();
            var blockEvent = new ManualResetEventSlim();
            // Handlers are attached before StartSocket so that an event raised for the first frame
            // cannot be missed; e.Value is the registered client and e.Value2 the parsed block.
            server.OnClientConnected += (s, e) => { connected = e.Value; connectedEvent.Set(); };
            server.OnConfigurationDataBlockRecive += (s, e) => { block = e.Value2; blockEvent.Set(); };
            server.StartSocket();
            try
            {
                using (var panel = new TcpClient())
                {
                    panel.Connect(IPAddress.Loopback, server.Port);
                    var stream = panel.GetStream();

                    // device info: type, compatibility, configuration size, password needed
                    var info = new byte[12];
                    // Offsets in the 12-byte info: bytes 0-2 are the tag, byte 3 the device type,
                    // byte 6 the compatibility, bytes 7-10 the configuration size as BitConverter
                    // writes it, and byte 11 the password flag; bytes 4 and 5 stay zero.
                    Array.Copy(new[] { (byte)'R', (byte)'C', (byte)'H' }, info, 3);
                    info[3] = (byte)DeviceType.Lun11M;
                    info[6] = 5;
                    BitConverter.GetBytes(4096).CopyTo(info, 7);
                    info[11] = 1;
                    var hello = PanelPacket(info, 12);
                    stream.Write(hello, 0, hello.Length);

                    // Each Wait is bounded to 5 s, so a server that never parses the frame fails
                    // the test instead of hanging it; the asserts that follow read each info
                    // offset back from the Client.
                    Assert.True(connectedEvent.Wait(5000), "no OnClientConnected");
                    Assert.Equal(DeviceType.Lun11M, connected.TypeDevice);
                    Assert.Equal(5, connected.ParAppCompatibiliy);
                    Assert.Equal(4096, connected.ReadSiseConfig);
                    Assert.True(connected.NeedSendPassword);
                    Assert.Equal(CpId, connected.CpIdbytes);

                    // the server sends the password command back to the panel
                    var request = server.PackageManager.CreatePacketForSend(connected.CpIdbytes, SendPackageType.ReadPassword, "1234".ToCharArray());
                    // OnSendAsynchron writes the packet to this client's socket; ReadExactly then
                    // takes exactly request.Length bytes, so the block frame written next starts
                    // on a clean stream.
                    server.OnSendAsynchron(request, connected);
                    var received = ReadExactly(stream, request.Length);
                    connected.StopSendDataTimer();
                    // Decryption starts after the first 8 bytes, which is the size of the prefix
                    // PanelPacket puts before its cipher text; the plain text must carry the
                    // password given to CreatePacketForSend after a 3-character tag.
                    var plain = new AES128CryptService().DecryptBytes(received.Skip(8).ToArray());
                    Assert.Equal("RCP1234", new string(plain.Take(7).Select(b => (char)b).ToArray()));

                    // a 512-byte configuration block at 0x0200 (the long TCP frame)
                    var data = Enumerable.Range(0, 512).Select(i => (byte)(i ^ 0x5A)).ToArray();
                    // Block answer header: the tag, the configuration type, then the block address
                    // as two big-endian bytes, so 0x00 0x02 gives 0x0200. The i ^ 0x5A pattern
                    // gives neighbouring bytes different values, so a block stored at a shifted
                    // position fails the comparison.
                    var answer = new byte[] { (byte)'R', (byte)'C', (byte)'R', (byte)TypeConfigEnum.CurrentConfig, 0x00, 0x02 }.Concat(data).ToArray();
                    var blockPacket = PanelPacket(answer, answer.Length);
                    stream.Write(blockPacket, 0, blockPacket.Length);

                    Assert.True(blockEvent.Wait(5000), "no OnConfigurationDataBlockRecive");
                    Assert.Equal(0x0200, block.CurrentAddrConfig);
                    // The client's ReciveBytes is indexed by configuration address, so the block
                    // is expected at offsets 0x0200 to 0x03FF.
                    Assert.Equal(data, connected.ReciveBytes.Skip(0x0200).Take(512));
                }
            }
            finally
            {
                server.StopSocket();
            }
        }

        [Fact]
        public void BlockArrivingInTwoTcpSegments_IsCollectedWhole()
        {
            var server = ServerProviderFactory.GetServerProvider(SockType.TCP, FreePort(), IPAddress.Loopback, false);
            server.PackageManager = new PackageManager(new AES128CryptService(), false);
            Client connected = null;
            var connectedEvent = new ManualResetEventSlim();
            var blockEvent = new ManualResetEventSlim();
            server.OnClientConnected += (s, e) => { connected = e.Value; connectedEvent.Set(); };
            server.OnConfigurationDataBlockRecive += (s, e) => blockEvent.Set();
            server.StartSocket();
            try
            {
                // NoDelay turns off Nagle's algorithm, so the first 300-byte write leaves as its
                // own segment instead of being merged with the rest.
                using (var panel = new TcpClient { NoDelay = true })
                {
                    panel.Connect(IPAddress.Loopback, server.Port);
                    var stream = panel.GetStream();
                    var info = new byte[12];
                    Array.Copy(new[] { (byte)'R', (byte)'C', (byte)'H' }, info, 3);
                    info[3] = (byte)DeviceType.Lun11M;
                    BitConverter.GetBytes(4096).CopyTo(info, 7);
                    var hello = PanelPacket(info, 12);
                    stream.Write(hello, 0, hello.Length);
                    Assert.True(connectedEvent.Wait(5000), "no OnClientConnected");

                    var data = Enumerable.Range(0, 512).Select(i => (byte)(i ^ 0x3C)).ToArray();
                    var answer = new byte[] { (byte)'R', (byte)'C', (byte)'R', (byte)TypeConfigEnum.CurrentConfig, 0x00, 0x04 }.Concat(data).ToArray();
                    var blockPacket = PanelPacket(answer, answer.Length);
                    // The frame is 8 + 528 = 536 bytes. The first write carries the prefix and 292
                    // cipher bytes, which is 18 AES blocks and 4 bytes, so the cut falls inside a
                    // block and the server must hold the partial frame until the remaining 236
                    // bytes arrive.
                    stream.Write(blockPacket, 0, 300);
                    stream.Flush();
                    // The pause gives the server time to read the partial frame before the rest is
                    // sent.
                    Thread.Sleep(300);
                    stream.Write(blockPacket, 300, blockPacket.Length - 300);

                    Assert.True(blockEvent.Wait(5000), "no OnConfigurationDataBlockRecive");
                    // Address bytes 0x00 0x04 place this block at 0x0400.
                    Assert.Equal(data, connected.ReciveBytes.Skip(0x0400).Take(512));
                }
            }
            finally
            {
                server.StopSocket();
            }
        }
    }
}
