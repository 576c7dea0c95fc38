/*
 * Checks that the quick-start wizard's Granat2Configuration struct has the same byte layout as the
 * device's. The device view model's main configuration block is marshalled into the wizard struct
 * with ByteArrayToStruct, fields set on the device side are read back there, and marshalling it
 * again gives the same bytes. Edits made in the wizard struct are then marshalled and loaded into
 * the device through LoadFromConfigurationDto, and the device's fields and block show them.
 */
using System.Linq;
using System.Runtime.InteropServices;
using Configurator.Services.RemoteReadKey;
using NorbeRex.Granat2.Model;
using NorbeRex.Granat2.ViewModel;
using NorbeRex.SharedResources;
using Xunit;
using WizardConfiguration = Configurator.QkStGranat2.Model.Granat2Configuration;

namespace Configurator.Tests.QuickStart
{
    /// <summary>
    /// The GT Panel quick-start wizard's own Granat2Configuration against the device's configuration block, as
    /// MainWindowViewModel joins them: CreateCloneConfig reads the device's main block with ByteArrayToStruct,
    /// OpenConfigurationQuickStart gives the wizard's StructToByteArray back to the device view model.
    /// </summary>
    public class QuickStartGranat2ConfigurationTests
    {
        [Fact]
        public void DeviceBlock_ReadsIntoTheWizardsConfiguration_AndTheWizardsChangesLoadBackIntoTheDevice()
        {
            var device = new Granat2DeviceViewModel(new RequestService());
            var config = ((Granat2ConfigurationProxy)device.Configuration).Configuration;
            config.Wifi.APN = "office";
            config.Wifi.lan_wifi_mode = 1;
            // Padded with '\0' to 37 characters so the char array has its full length; the check
            // at 187 trims the padding back off.
            config.arc.arcID = "ID-7".PadRight(37, '\0').ToCharArray();
            config.Equipment[5].w_id = 0x00ABCDEF;
            var block = device.Configurations().First().Buffer;

            var wizard = block.ByteArrayToStruct<WizardConfiguration>();

            // Equal struct sizes are what makes the round trip possible; any difference would
            // shift every field that follows it.
            Assert.Equal(Marshal.SizeOf(typeof(Granat2Configuration)), Marshal.SizeOf(typeof(WizardConfiguration)));
            // A byte-for-byte round trip shows that no field of the block is lost or moved.
            Assert.Equal(block, wizard.StructToByteArray());
            Assert.Equal("office", wizard.Wifi.APN);
            Assert.Equal(1, wizard.Wifi.lan_wifi_mode);
            Assert.Equal("ID-7", new string(wizard.arc.arcID).TrimEnd('\0'));
            Assert.Equal(0x00ABCDEFu, wizard.Equipment[5].w_id);
            // Equipment[127] was never set, so it keeps the 0xFFFFFFFF a fresh device block holds
            // there; this also shows the array reaches index 127.
            Assert.Equal(0xFFFFFFFFu, wizard.Equipment[127].w_id);
            Assert.Equal(0xFF, wizard.Res00);

            wizard.Wifi.Password = "secret12";
            wizard.Equipment[6].w_id = 0x00123456;
            // The |= sets only bit 0 and keeps the other bits, which is why the check at 203 masks
            // with 0x01.
            wizard.Common.keyfobAlarmButtonEnabled |= 0x01;
            var blocks = device.Configurations().ToList();
            // Only block 0, the main configuration, is replaced; the other blocks stay as the
            // device produced them.
            blocks[0].Buffer = wizard.StructToByteArray();
            device.LoadFromConfigurationDto(blocks);

            config = ((Granat2ConfigurationProxy)device.Configuration).Configuration;
            Assert.Equal("secret12", config.Wifi.Password);
            Assert.Equal("office", config.Wifi.APN);
            Assert.Equal(0x00123456u, config.Equipment[6].w_id);
            Assert.Equal(1u, config.Common.keyfobAlarmButtonEnabled & 0x01);
            // The reloaded device gives back exactly the bytes the wizard wrote.
            Assert.Equal(blocks[0].Buffer, device.Configurations().First().Buffer);
        }
    }
}
