using System.IO;
using System.Runtime.CompilerServices;

namespace Configurator.Tests.Program
{
    /// <summary>
    /// Folders of the built program (src/Configurator/bin/&lt;configuration&gt;/net48), where its build puts
    /// the device plugins (Devices\) and the runtime data (Defaults\ ...).
    /// </summary>
    internal static class ProgramOutput
    {
        public static string Directory => Find();

        public static string Devices => Path.Combine(Directory, "Devices");

        public static string Defaults => Path.Combine(Directory, "Defaults");

        /// <summary>
        /// The program's source folder (src/Configurator).
        /// </summary>
        public static string Project => Path.Combine(RepositoryRoot(), "src", "Configurator");

        private static string Find()
        {
            // the configuration this test was built in (xunit may run a shadow copy: use the code base)
            var testOutput = new DirectoryInfo(Path.GetDirectoryName(new System.Uri(typeof(ProgramOutput).Assembly.CodeBase).LocalPath));
            var output = Path.Combine(Project, "bin", testOutput.Parent.Name, testOutput.Name);
            if (!System.IO.Directory.Exists(Path.Combine(output, "Devices")))
                throw new DirectoryNotFoundException("Build src/Configurator/Configurator.csproj first: " + output);
            return output;
        }

        private static string RepositoryRoot([CallerFilePath] string source = "")
        {
            // <root>/tests/Configurator.Tests/Program/ProgramOutput.cs
            return new FileInfo(source).Directory.Parent.Parent.Parent.FullName;
        }
    }
}
