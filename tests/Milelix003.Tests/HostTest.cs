using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Reflection;
using milelix;
using ReportOrganizer.SetupCustomAction;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Milelix003.Tests
{
    /// <summary>
    /// Puts the sc.exe stand-in of the output folder on PATH with a service list of its own, empties the list and
    /// log.txt before each test, and drives an installer the way installutil does.
    /// </summary>
    public abstract class HostTest
    {
        protected const string Name = "sro64service";
        protected static readonly string Folder = Path.GetDirectoryName(typeof(Installer1).Assembly.Location);
        protected static readonly string LogFile = Path.Combine(Folder, "log.txt");
        protected static readonly string Temp = Path.Combine(Path.GetTempPath(), "milelix003-tests");
        static readonly string ServicesFile = Path.Combine(Temp, "services.txt");

        protected HostTest()
        {
            string bin = Path.GetDirectoryName(typeof(HostTest).Assembly.Location);
            string path = Environment.GetEnvironmentVariable("PATH") ?? "";
            if (!path.StartsWith(bin + Path.PathSeparator))
                Environment.SetEnvironmentVariable("PATH", bin + Path.PathSeparator + path);
            Environment.SetEnvironmentVariable("SC_STUB_SERVICES", ServicesFile);
            if (Directory.Exists(Temp))
                Directory.Delete(Temp, true);
            Directory.CreateDirectory(Temp);
            File.Delete(LogFile);
        }

        protected static ILogger Logger => new Logger2Txt("test", LogFile);

        protected static string Log => File.Exists(LogFile) ? File.ReadAllText(LogFile) : "";

        /// <summary>The fields of a service in the stand-in's list: name, status, binPath, DisplayName, description, obj.</summary>
        protected static string[] Service(string name) => File.Exists(ServicesFile)
            ? File.ReadAllLines(ServicesFile).Select(l => l.Split('\t')).FirstOrDefault(f => f[0] == name)
            : null;

        protected static string Quoted(string path) => "\"" + path + "\"";

        /// <summary>installutil &lt;dll&gt;: BeforeInstall, Install, AfterInstall, then Commit on the same saved state.</summary>
        protected static IDictionary Install(Installer installer)
        {
            var state = new Hashtable();
            Raise(installer, "OnBeforeInstall", state);
            installer.Install(state);
            Raise(installer, "OnAfterInstall", state);
            Raise(installer, "OnCommitting", state);
            installer.Commit(state);
            Raise(installer, "OnCommitted", state);
            return state;
        }

        /// <summary>installutil /u &lt;dll&gt;: BeforeUninstall, Uninstall, AfterUninstall.</summary>
        protected static void Uninstall(Installer installer, IDictionary state)
        {
            Raise(installer, "OnBeforeUninstall", state);
            installer.Uninstall(state);
            Raise(installer, "OnAfterUninstall", state);
        }

        static void Raise(Installer installer, string method, IDictionary state) =>
            typeof(Installer).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(installer, new object[] { state });
    }
}
