using System;
using System.Linq;
using System.Text;
using Languages;
using NorbeRex.GtLink.Model;
using NorbeRex.GtLink.ViewModel;
using Xunit;

namespace Configurator.Tests.GtLink
{
    /// <summary>
    /// One test per GT-Link settings page: a setting changed through the page view model is found in the configuration.
    /// </summary>
    public class GtLinkPageTests
    {
        /// <summary>
        /// Proxy as the device's page tree leaves it: the radio-devices page, first in the tree, makes the
        /// original (CloneWireless) the pages compare against. That page itself cannot load on Mono (static
        /// StateWindowView field), so its rows are used and its clone call is made here in its order.
        /// </summary>
        internal static GtLinkConfigurationProxy Proxy()
        {
            var proxy = new GtLinkConfigurationProxy();
            GtLinkRadioDeviceTests.AllUnused(proxy);
            proxy.CloneWireless();
            return proxy;
        }

        [Fact]
        public void AdditionalPage_SetsMasterPasswordUsbWithoutPasswordAndDeviceTamper()
        {
            var proxy = Proxy();
            var page = new AdditionalViewModel(proxy);

            page.MasterPassword = "4821";
            page.EnableRemoteConfigUSB = true;
            page.EnableDeviceTamper = true;

            Assert.Equal(BitConverter.ToUInt32(Encoding.ASCII.GetBytes("4821"), 0), proxy.Configuration.masterPassword);
            Assert.Equal(1, proxy.Configuration.USBConfigWithoutPass);
            Assert.Equal(1, proxy.Configuration.tamper_enabled);
            Assert.True(page.IsChangedMasterPassword && page.IsChangedEnableRemoteConfigUSB && page.IsChangedEnableDeviceTamper);
        }

        [Fact]
        public void AdditionalPage_MasterPasswordShorterThanFourCharactersOrClearedIsStored()
        {
            var proxy = Proxy();
            var page = new AdditionalViewModel(proxy);

            page.MasterPassword = "12";
            var shortPassword = proxy.Configuration.masterPassword;
            page.MasterPassword = string.Empty;

            Assert.Equal(0x3231u, shortPassword);
            Assert.Equal(0u, proxy.Configuration.masterPassword);
            Assert.Equal(string.Empty, page.MasterPassword);
        }

        [Fact]
        public void OutputsPage_SetsTypeOfEveryOutput_AndArmSettingOfTheEightTerminalsOnly()
        {
            var proxy = Proxy();
            var page = new OutsViewModel(proxy);

            page.OutsList[7].OutType = Language.NormallyClosed;
            page.OutsList[7].OutputSetting = Language.ByImpulse;
            page.OutsList[10].OutType = Language.NormallyClosed;
            page.OutsList[10].OutputSetting = Language.ByImpulse;      // Tamper output: no arm setting

            Assert.Equal(11, page.OutsList.Count);
            Assert.Equal("Tamper", page.OutsList[10].Number);
            Assert.Equal(1, proxy.Configuration.out_type[7]);
            Assert.Equal(1, proxy.Configuration.out_type[10]);
            Assert.Equal(1, proxy.Configuration.out_arm_type[7]);
            Assert.Equal(1, proxy.Configuration.out_arm_type.Count(b => b != 0));
            Assert.Equal(string.Empty, page.OutsList[10].OutputSetting);
            Assert.True(page.OutsList[7].IsChangedOutType && page.OutsList[7].IsChangedOutputSetting);
            Assert.False(page.OutsList[6].IsChangedOutType);
        }
    }
}
