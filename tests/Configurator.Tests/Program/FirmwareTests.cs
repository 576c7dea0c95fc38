/*
 * Builds a firmware .bin whose first 256 bytes hold a text header of key=value lines and opens it
 * with FirmwareProxy. The test then checks the device id, the version and the header dictionary
 * read from that header. Finally it checks that the firmware view model writes the whole file as
 * one block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Configurator.ViewModel;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using Xunit;

namespace Configurator.Tests.Program
{
    public class FirmwareTests
    {
        /// <summary>
        /// A fresh GUID in the folder name keeps separate runs from writing into the same place.
        /// </summary>
        private static readonly string Dir = Path.Combine(Path.GetTempPath(), "lfu_" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void OpenFirmware_BinTakesItsIdAndVersionFromTheTextHeaderAndIsWrittenWhole()
        {
            Directory.CreateDirectory(Dir);
            var header = new byte[256];
            var text = Encoding.ASCII.GetBytes("DevID=80\r\nVerApp=17\r\n");
            Array.Copy(text, header, text.Length);
            var file = Path.Combine(Dir, "Lun11Update_17.bin");
            // Three payload bytes follow the header, so the written block must match the whole
            // file, header included.
            File.WriteAllBytes(file, header.Concat(new byte[] { 9, 9, 9 }).ToArray());
            var firmware = new FirmwareProxy();

            Assert.True(firmware.LoadFromFile(file));
            Assert.Equal(DeviceType.Lun11, firmware.AppDeviceId);
            Assert.Equal("17", firmware.AppVersion);
            Assert.Equal("80", firmware.InformalDataDictionary["DevID"]);
            // the firmware page the program writes: the whole file at the firmware's base address
            var block = new FirmwareViewModel(firmware, firmware.BaseAddress).Configurations().Single();
            Assert.Equal(0, block.BaseAddress);
            Assert.Equal(File.ReadAllBytes(file), block.Buffer);
        }
    }
}
