/*
 * Checks that the mod 9 camera and additional pages write into the proxy they are given. Each
 * camera page changes only its own DozorConfig entry. A camera page fills in missing zones and
 * clears DozorEnable when its camera is switched off. The additional page filters the SIA key and
 * account and still saves the mod 5 fields it shares with that page.
 */
using NorbeRex.Lun11Mod5.ViewModel;
using NorbeRex.Lun11Mod9.Model;
using Xunit;
using AdditionalPage = NorbeRex.Lun11Mod9.ViewModel.AdditionalViewModel;
using DozorCameraPage = NorbeRex.Lun11Mod9.ViewModel.DozorCameraViewModel;

namespace Configurator.Tests.Lun11Mod9
{
    /// <summary>
    /// Mod 9's own pages.
    /// </summary>
    [Collection(Lun11m9DeviceTests.SharedPages)]
    public class Lun11m9PageTests
    {
        /// <summary>
        /// Wraps the device that Lun11m9DeviceTests loads. The class joins that class's collection,
        /// so xUnit runs these tests serially with it.
        /// </summary>
        private static Lun11m9ConfigurationProxy Proxy()
        {
            return Lun11m9DeviceTests.ProxyOf(Lun11m9DeviceTests.LoadedDevice());
        }

        [Fact]
        public void DozorCameraPages_EachWriteTheirOwnCamera()
        {
            var proxy = Proxy();

            // The camera index is used as it stands: page 1 writes DozorConfig[1], page 3 writes
            // DozorConfig[3], and entry 0 is expected to stay 0.
            new DozorCameraPage(proxy, 1).TimerDoPhoto = 7;
            var camera3 = new DozorCameraPage(proxy, 3) { TimerDoPhoto = 4 };

            Assert.Equal(7, proxy.Configuration.DozorConfig[1].timer_do_photo);
            Assert.Equal(4, proxy.Configuration.DozorConfig[3].timer_do_photo);
            Assert.Equal(0, proxy.Configuration.DozorConfig[0].timer_do_photo);
            Assert.True(camera3.IsChangedTimerDoPhoto);
        }

        [Fact]
        public void DozorCameraPages_GiveACameraWithoutZonesItsZones_AndSwitchDozorOffWithTheLastCamera()
        {
            var proxy = new Lun11m9ConfigurationProxy();   // a new configuration, nothing read yet
            // Zones are cleared to null so that enabling the camera has to allocate them;
            // afterwards the test expects a four-byte zero array.
            proxy.Configuration.DozorConfig[2].cameraEventSettings.zone_num = null;

            var camera = new DozorCameraPage(proxy, 2) { Enabled = true };
            camera.Resolution = Languages.Language.Resolution720x576;
            // Switching off the only enabled camera is expected to set DozorEnable to 0.
            camera.Enabled = false;

            Assert.Equal(new byte[4], proxy.Configuration.DozorConfig[2].cameraEventSettings.zone_num);
            Assert.NotNull(camera.Zone1);
            Assert.Equal(0, proxy.Configuration.DozorEnable);
        }

        [Fact]
        public void AdditionalPage_TakesOnlyAWholeHexSiaKey_AndCutsTheAccountTo16Chars()
        {
            var proxy = Proxy();
            int switched = 0;
            // The callback counts its calls: setting MonRs485 is expected to call it exactly once.
            var page = new AdditionalPage(proxy, () => { switched++; return string.Empty; });

            // A whole key is 32 hex digits, that is 16 bytes, so its last pair FF lands in
            // SIA_key[15].
            page.SiaKey = "00112233445566778899AABBCCDDEEFF";
            page.SiaKey = "0011";                                   // too short: kept as it was
            page.SiaKey = "ZZ112233445566778899AABBCCDDEEFF";       // not hex: kept as it was
            // Twenty characters are given and only the first 16 are kept.
            page.SiaAccount = "12345678901234567890";
            page.MonRs485 = true;
            page.MasterPassword = "2468";                           // a mod 5 field of the same page

            Assert.Equal("00112233445566778899AABBCCDDEEFF", page.SiaKey);
            Assert.Equal(0xFF, proxy.Configuration.SIA_key[15]);
            Assert.Equal("1234567890123456", page.SiaAccount);
            Assert.True(page.IsChangedSiaKey);
            Assert.Equal(1, proxy.Configuration.MonRs485);
            Assert.Equal(1, switched);
            // A second page on the same proxy reads the password back, so the value is held by the
            // proxy and not by the first page.
            Assert.Equal("2468", new AdditionalPage(proxy, () => string.Empty).MasterPassword);
        }
    }
}
