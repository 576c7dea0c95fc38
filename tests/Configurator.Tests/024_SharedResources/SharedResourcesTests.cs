using System;
using System.Linq;
using System.Runtime.InteropServices;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Extensions;
using Xunit;

namespace Configurator.Tests.Shared
{
    public class SharedResourcesTests
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct PackedBlock
        {
            public byte Flag;
            public uint Address;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public byte[] Code;
        }

        [Fact]
        public void PackedStruct_RoundTripsThroughItsBytes_AndShortBufferIsPaddedWithFF()
        {
            var block = new PackedBlock { Flag = 7, Address = 0x08071000, Code = new byte[] { 1, 2, 3 } };
            byte[] bytes = block.StructToByteArray();
            Assert.Equal(new byte[] { 7, 0x00, 0x10, 0x07, 0x08, 1, 2, 3 }, bytes);

            object back = new PackedBlock();
            bytes.ByteArrayToStruct(ref back);
            Assert.Equal(0x08071000u, ((PackedBlock)back).Address);
            Assert.Equal(bytes, bytes.MyByteArrayToStruct<PackedBlock>().StructToByteArray());

            object padded = new PackedBlock();
            new byte[] { 9 }.ByteArrayToStruct(ref padded);
            Assert.Equal(0xFFFFFFFFu, ((PackedBlock)padded).Address);
        }

        [Fact]
        public void DeviceType_EveryFirstCommitValuePrintsItsFirstCommitName_AndCleanBootPairsStayParsable()
        {
            // the first commit's DeviceType: devices without a boot loader value, then the devices with "<name>CleanBoot"
            var single = "LunFirst LunSecond Lun9P Lun9PFourCables Lun9C Alet Lun9PTwoCables Lun19".Split(' ');
            var paired = ("Lun11 Lun11H Lun11E Lun15 Lun11M Lind11M Tk17 LanCom14 Lind11LED LanCom Lun9cM2 Lun23 Lun11M3 " +
                          "Lun11M4 Lun25 OrlanM15 Lind120 Lun11M5 Lun11M6 Lind9M3 Lind25 LunTK Lind27 Lun27C Lind29 Lun31 " +
                          "Lun25M2 Mon485 Lun29C Lind9M4 Lun33 Mercury Lun29C_UC200 Lun25M2_UC200 Lun11M9 Granat2 " +
                          "Lun11M10_5G GTLink LunTKm2 Lun29Cm2").Split(' ');
            var names = single.Concat(paired).Concat(paired.Select(n => n + "CleanBoot")).ToList();

            // the program turns a device into text and back (ToString, Replace("CleanBoot", ""), Enum.Parse)
            foreach (var name in names)
                Assert.Equal(name, ((DeviceType)Enum.Parse(typeof(DeviceType), name)).ToString());
            // and no other name stands on these values: the names of other products are 1000 and up
            Assert.Equal(names.Count, Enum.GetValues(typeof(DeviceType)).Cast<int>().Count(v => v < 1000));
            Assert.Equal("LunFirst", default(DeviceType).ToString());
        }
    }
}
