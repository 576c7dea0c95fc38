using System;
using System.Runtime.InteropServices;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Converters;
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
        public void DeviceTypeAliases_ResolveToTheirDevicesValues_AndCleanBootPairsStayParsable()
        {
            Assert.Equal(DeviceType.Granat2, DeviceType.GT_PANEL);
            Assert.Equal(DeviceType.Lun11M5, DeviceType.Lun11m5);
            Assert.Equal(DeviceType.Lun25M2, DeviceType.LUN25Mod2);
            Assert.Equal(79, (int)DeviceType.GT_U7);
            Assert.Equal(DeviceType.Lun23, (DeviceType)Enum.Parse(typeof(DeviceType), "Lun23CleanBoot".Replace("CleanBoot", "")));
            Assert.Equal(TypeConfigEnum.MainConfig, (TypeConfigEnum)0);
            Assert.Equal(1, (int)TypeConfigEnum.DataForFlash);
            Assert.Equal(PackageType.PasswordAnswerTrue, PackageType.ReadPasswordAccept);
            Assert.Equal(ErrorType.DeviceArmed, (ErrorType)0);
        }

        [Fact]
        public void Converters_WorkAsExtensionMethods()
        {
            Assert.Equal(120u, 2u.FromMinutesToSeconds());
            Assert.Equal(2u, 150u.FromSecondsToMinutes());
            var buf = new byte[6];
            0x01020304.ConvertIntToLittleEndianByteArray(buf, 1);
            Assert.Equal(new byte[] { 0, 4, 3, 2, 1, 0 }, buf);
        }
    }
}
