/*
 * Exercises the settings dialog's view model against the shared Settings.Default instance. Values
 * set on SettingsViewModel reach the settings only through SaveToSettings, which stores the
 * remote-configuration password as the MD5 hash of the entered text plus the salt. A later
 * LoadFromSettings leaves the password field empty, and saving with it empty keeps the stored
 * hash. SaveToSettings also refuses a port of zero and raises EventParamsExtend when the
 * expert-mode flag changes. The operator-template test deserializes the shipped Operators.xml,
 * edits one entry, and reads back the file SaveToFile wrote.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Configurator.CommonViewModel;
using Configurator.Core.Extensions;
using Configurator.Model;
using Configurator.Properties;
using Configurator.ViewModel;
using NorbeRex.CommonLib.Model;
using Xunit;

namespace Configurator.Tests.Program
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsDialog_StoresThePasswordOnlyAsTheHashTheRemoteCheckComparesAndKeepsItWhenLeftEmpty()
        {
            // Settings.Default is one process-wide object, so the port and hash saved here are the
            // values any later code in the same run sees.
            var settings = Settings.Default;
            var vm = new SettingsViewModel(settings);
            vm.LoadFromSettings();
            vm.ControlCenterPort = 5051;
            vm.RemoteConfigurationPassword = "1234";
            // SaveToSettings turns "1234" into its salted hash; no assertion ever compares the
            // settings with the plain text.
            vm.SaveToSettings();

            // as MainWindowViewModel.CheckPassword and its cloud check (DoRemoteRabbitRead/Write) with
            // SettingsViewModel.PasswordSalt ("<password-salt>"): MD5(entered + salt) == Settings.RemoteConfigurationPassword
            foreach (var salt in new[] { "<password-salt>", SettingsViewModel.PasswordSalt })
            {
                Assert.Equal(("1234" + salt).ToMD5Hash(), settings.RemoteConfigurationPassword);
                // A different password with the same salt must not match, which shows the stored
                // value depends on the password and not only on the salt.
                Assert.NotEqual(("4321" + salt).ToMD5Hash(), settings.RemoteConfigurationPassword);
            }
            Assert.Equal(5051, settings.ControlCenterPort);

            var again = new SettingsViewModel(settings);
            again.LoadFromSettings();
            // Loading never puts the hash back into the password field, so a reopened dialog shows
            // it empty.
            Assert.Equal(string.Empty, again.RemoteConfigurationPassword);
            again.SaveToSettings();
            // Saving with the field still empty keeps the earlier hash of "1234" instead of
            // hashing an empty string.
            Assert.Equal(("1234" + "<password-salt>").ToMD5Hash(), settings.RemoteConfigurationPassword);
        }

        [Fact]
        public void SettingsDialog_RefusesAWrongPortAndReportsASwitchOfExpertMode()
        {
            var vm = new SettingsViewModel(Settings.Default);
            vm.LoadFromSettings();
            int switched = 0;
            // Counts how many times SaveToSettings raises EventParamsExtend, which stands for an
            // expert-mode switch.
            vm.EventParamsExtend += (s, e) => switched++;

            vm.ControlCenterPort = 0;
            // Port 0 is out of range, so SaveToSettings throws ArgumentOutOfRangeException instead
            // of storing it.
            Assert.Throws<ArgumentOutOfRangeException>(() => vm.SaveToSettings());
            vm.ControlCenterPort = 5050;
            vm.SaveToSettings();
            // A save that leaves the expert mode unchanged raises no event.
            Assert.Equal(0, switched);
            vm.ModeExperChanged = !vm.ModeExperChanged;
            vm.SaveToSettings();
            // Flipping ModeExperChanged once raises exactly one event on the next save.
            Assert.Equal(1, switched);
        }

        [Fact]
        public void OperatorTemplates_TheShippedFileLoadsAndSavedTemplatesLoadBack()
        {
            // The same array serializer reads both the shipped file and the saved one, so both
            // must share one XML format.
            var serializer = new XmlSerializer(typeof(OperatorViewModel[]));
            OperatorViewModel[] shipped;
            using (var stream = File.OpenRead(Path.Combine(ProgramOutput.Defaults, "Operators.xml")))
                shipped = (OperatorViewModel[])serializer.Deserialize(stream);
            Assert.NotEmpty(shipped);

            var vm = new DefaultOperatorsViewModel(shipped);
            vm.OperatorsList.First().APN = "changed.apn";
            vm.SaveToFile();

            // SaveToFile writes "<exe folder>\Defaults\Operators.xml", as MainWindowViewModel.LoadOperators reads it
            var saved = Path.GetDirectoryName(typeof(DefaultOperatorsViewModel).Assembly.Location) + @"\Defaults\Operators.xml";
            // The path is built from the assembly's folder and not from ProgramOutput.Defaults, so
            // this checks the place SaveToFile actually writes.
            using (var stream = File.OpenRead(saved))
                Assert.Equal("changed.apn", ((OperatorViewModel[])serializer.Deserialize(stream)).First().APN);
        }
    }
}
