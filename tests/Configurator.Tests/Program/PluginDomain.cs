using System;
using System.IO;

namespace Configurator.Tests.Program
{
    /// <summary>
    /// Runs a test body that loads the program's device plugins (DevicesSystem.LoadDevices on Devices\) in an
    /// AppDomain of its own, as the program loads them in a process of its own. DevicesSystem looks at every
    /// exported type of a plugin; under Mono a type that derives from a WPF type (a view) then fails to load and
    /// Mono keeps that failure, also for the classes with a field of that type (GT-Link's EquipmentsViewModel,
    /// GtLinkDeviceViewModel). In the tests' own domain the plugin is the very assembly the device family tests
    /// use, so their later tests would fail to load the device view model.
    /// </summary>
    internal static class PluginDomain
    {
        /// <summary>
        /// Runs <paramref name="body"/> (a lambda that captures nothing) in a new AppDomain; an exception it
        /// throws comes back with its type, message and stack.
        /// </summary>
        public static void Run(Action body)
        {
            var testDirectory = Path.GetDirectoryName(new Uri(typeof(PluginDomain).Assembly.CodeBase).LocalPath);
            var setup = new AppDomainSetup
            {
                ApplicationBase = testDirectory,
                ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile,
            };
            var domain = AppDomain.CreateDomain("Devices " + Guid.NewGuid().ToString("N"), null, setup);
            try
            {
                var runner = (Runner)domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
                var error = runner.Run(body);
                if (error != null)
                    throw new Xunit.Sdk.XunitException(error);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private sealed class Runner : MarshalByRefObject
        {
            public string Run(Action body)
            {
                try
                {
                    body();
                    return null;
                }
                catch (Exception e)
                {
                    return e.ToString();
                }
            }
        }
    }
}
