/*
 * Tests the device view model's whole-configuration jobs. Page view models edit a proxy,
 * Configurations() packs the proxy into image buffers, and a fresh device takes those buffers
 * through LoadFromConfigurationDto or LoadFromKeysConfigurationDto. Round trips compare the
 * buffers byte for byte, so any change to how packing or loading lays out a field shows up as a
 * sequence mismatch. Each test builds its own devices, so no state is shared between tests. The
 * page tests also use ProxyOf to reach the proxy behind a new device.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Configurator.Model;
using Languages;
using NorbeRex.Lun27C.Model;
using NorbeRex.Lun27C.ViewModel;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using Xunit;

namespace Configurator.Tests.Lun27C
{
    /// <summary>
    /// LUN-27C jobs through the device view model: pack to flash images, load them back,
    /// the .xlf file (XML of the proxy) and the fix-ups made while loading.
    /// </summary>
    public class Lun27CDeviceTests
    {
        /// <summary>
        /// Casts the device's Configuration to the concrete proxy so tests can reach its raw
        /// fields; if the device held another configuration type, the cast would throw
        /// InvalidCastException.
        /// </summary>
        internal static Lun27CConfigurationProxy ProxyOf(Lun27CDeviceViewModel vm)
        {
            return (Lun27CConfigurationProxy)vm.Configuration;
        }

        [Fact]
        public void DefaultConfiguration_RoundTripsThroughItsImagesAndAnXlfFile_AsTheShippedDefault()
        {
            var device = new Lun27CDeviceViewModel();
            var proxy = ProxyOf(device);
            // These page view models are built only to push one edit into the shared proxy and are
            // then dropped; the values are read back later from the loaded and reopened devices.
            new CentralViewModel(proxy).ZoneTexts[4].Text = "Кухня";
            new ZoneViewModel(proxy, 2, false).Type = Language.ZoneFire;
            new GprsViewModel(proxy, 1).APN = "internet";
            // The page is built with group 3, and the phone is read back at GroupPhoneNumbers[2]
            // as the integer 380501234567, so this page's group number is 1-based.
            new PassGroupsViewModel(proxy, 3) { MobilePhone = "380501234567" };
            var images = device.Configurations().ToList();

            var loaded = new Lun27CDeviceViewModel();
            // Three hops follow: the images go into a fresh device, that device's proxy goes
            // through XmlSerializer as .xlf text, and the text comes back as the proxy of a new
            // device; the buffer comparison holds only if no hop drops or alters a field.
            loaded.LoadFromConfigurationDto(images);
            var serializer = new XmlSerializer(typeof(Lun27CConfigurationProxy));
            var xlf = new StringWriter();
            serializer.Serialize(xlf, loaded.Configuration);
            var opened = new Lun27CDeviceViewModel((Lun27CConfigurationProxy)serializer.Deserialize(new StringReader(xlf.ToString())),
                new LocalConnectedDevice(null));
            Lun27CConfigurationProxy shipped;
            // Opens the default file from a Defaults folder next to the test binaries, so this
            // test fails with a file error if that folder is not copied to the output directory.
            using (var file = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Defaults", device.DefaultFileName)))
                shipped = (Lun27CConfigurationProxy)serializer.Deserialize(file);

            Assert.Equal(images.Select(i => i.Buffer), opened.Configurations().Select(i => i.Buffer));
            var central = new CentralViewModel(ProxyOf(loaded));
            Assert.Equal("Кухня", central.ZoneTexts[4].Text);
            Assert.False(central.ZoneTexts[4].IsChangedText);   // the loaded image is the original
            Assert.Equal(Language.ZoneFire, new ZoneViewModel(ProxyOf(opened), 2, false).Type);
            Assert.Equal("internet", ProxyOf(opened).Configuration.Sims[1].GPRS.Apn.Name);
            Assert.Equal(380501234567UL, ProxyOf(opened).AdditionalConfiguration.KeyboardPass.GroupPhoneNumbers[2]);
            // The shipped default, once packed, has to give the same bytes as a freshly
            // constructed device, so a change to the built-in defaults needs a matching change to
            // the Defaults file.
            Assert.Equal(new Lun27CDeviceViewModel().Configurations().Select(i => i.Buffer),
                new Lun27CDeviceViewModel(shipped, new LocalConnectedDevice(null)).Configurations().Select(i => i.Buffer));
        }

        [Fact]
        public void PageTree_ALoadRefreshesThePagesFromTheNewImage()
        {
            var device = new Lun27CDeviceViewModel();
            var pages = device.Categories;
            // The cast takes the third page of the tree as the zones page, and this instance is
            // kept across the load.
            var zones = (ZonesViewModel)pages[2].CategoryViewModel;
            // The page is filled before the load, so the assertions show that the load refreshes a
            // page that is already shown.
            device.UpdateCategory(pages[2]);

            var other = new Lun27CDeviceViewModel();
            // Zone number 1 on this page is Zones[0] in the zones page list.
            new ZoneViewModel(ProxyOf(other), 1, false).Type = Language.ZoneDelayed;
            device.LoadFromConfigurationDto(other.Configurations());

            Assert.Equal(Language.ZoneDelayed, zones.Zones[0].Type);
            // The loaded value becomes the new baseline, so it is not flagged as changed.
            Assert.False(zones.Zones[0].IsChangedType);
        }

        [Fact]
        public void Loading_RepairsErasedPanelDefaults_AndKeepsSmsTextsTheDeviceLeftEmpty()
        {
            var sourceDevice = new Lun27CDeviceViewModel();
            var source = ProxyOf(sourceDevice).Configuration;
            // Erased (0xFF) and out-of-range values are put into the source so that its images
            // carry what the load has to repair.
            source.mainNumPM = new byte[] { 255, 255 };
            source.mainNumZone = new byte[] { 255, 255 };
            source.PESystem_AB = 7;
            source.Res00 = 0;
            var images = sourceDevice.Configurations().ToList();
            // The asserts read this block through KeyboardPass.UserPasswords. Bytes 0x21 0x43 0xFF
            // 0xFF give 0xFFFF4321 for the first user, and the 0xFF padding makes the second user
            // 0xFFFFFFFF.
            images[1].Buffer = new byte[] { 0x21, 0x43, 0xFF, 0xFF };     // shorter block: padded with 0xFF

            var device = new Lun27CDeviceViewModel();
            // The target gets an SMS text before the load, and the load keeps it, as the later
            // assert on the same text shows.
            new TextSmsViewModel(ProxyOf(device), 3).TextSmsMessage = "Тревога";
            device.LoadFromConfigurationDto(images);

            var loaded = ProxyOf(device).Configuration;
            Assert.Equal(new byte[] { 8, 9 }, loaded.mainNumPM);
            // Only the first erased zone byte is replaced: {255,255} becomes {254,255}.
            // PESystem_AB 7 is reset to 0, and Res00 0 becomes 0xFF.
            Assert.Equal(new byte[] { 254, 255 }, loaded.mainNumZone);
            Assert.Equal(0, loaded.PESystem_AB);
            Assert.Equal(0xFF, loaded.Res00);
            Assert.Equal("Тревога", new TextSmsViewModel(ProxyOf(device), 3).TextSmsMessage);
            Assert.Equal(0xFFFF4321u, ProxyOf(device).AdditionalConfiguration.KeyboardPass.UserPasswords[0]);
            Assert.Equal(0xFFFFFFFFu, ProxyOf(device).AdditionalConfiguration.KeyboardPass.UserPasswords[1]);
        }

        [Fact]
        public void Loading_RejectsASingleImage_AndKeysLoadOnlyTouchesTheUsersBlock()
        {
            var device = new Lun27CDeviceViewModel();
            var images = device.Configurations().ToList();
            // Take(1) hands over just the first image, and the loader refuses it with
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => device.LoadFromConfigurationDto(images.Take(1)));

            var otherDevice = new Lun27CDeviceViewModel();
            var other = ProxyOf(otherDevice);
            // 0xFFFF9999 is the code 9999 in nibble form with the four unused nibbles at F, placed
            // in user slot 10.
            other.AdditionalConfiguration.KeyboardPass.UserPasswords[9] = 0xFFFF9999;
            // SJumpers is changed in the main block as a marker; after the keys load the target
            // still holds 0.
            other.Configuration.SJumpers = 3;
            device.LoadFromKeysConfigurationDto(otherDevice.Configurations());

            // ConfigurationGroupPasswords is typed loosely, and the cast shows it holds the
            // additional block with the keyboard passwords.
            Assert.Equal(0xFFFF9999u, ((AdditionalLun27CConfiguration)device.ConfigurationGroupPasswords).KeyboardPass.UserPasswords[9]);
            Assert.Equal(0, ProxyOf(device).Configuration.SJumpers);
        }
    }
}
