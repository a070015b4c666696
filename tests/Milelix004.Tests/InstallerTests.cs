/*
 * Runs Installer1 through HostTest's installutil-style sequences and checks the service record and
 * the log output. Besides the parameterless constructor, which logs to log.txt beside the assembly
 * under the source "Installer1.cs", it covers Installer1(logger, folder) with an in-memory
 * Logger2List and SetCurrentPath. Tests using Logger2List read its Logs entries instead of
 * log.txt. HostTest's constructor resets the services file and log.txt, so each test starts with
 * no service.
 */
using System.Collections;
using System.IO;
using System.Linq;
using milelix;
using ReportOrganizer.SetupCustomAction;
using Xunit;

namespace Milelix004.Tests
{
    public class InstallerTests : HostTest
    {
        [Fact]
        public void Install_CreatesTheServiceWithItsValues_AndLogsBesideTheDll()
        {
            Install(new Installer1());

            Assert.Equal(new[] { Name, "Stopped", Quoted(Path.Combine(Folder, "SroService64.exe")), "Sro Service (64-BIT)",
                "Smart Report Organizer scheduling engine.", "" }, Service(Name));
            string log = Log;
            // The "[Installer1.cs]" tag shows the default constructor tags its log lines with that
            // source.
            Assert.Contains("[Installer1.cs] [GetServiceStatus] Success! (Service not found)", log);
            Assert.Contains("[BeforeInstall] Success!", log);
            Assert.Contains("[InstallService] Success!", log);
            Assert.Contains("[SetDescription] Success!", log);
            Assert.Contains("[Install] Success!", log);
        }

        [Fact]
        public void Install_OverARunningService_StopsItAndUpdatesWithoutASecondCreate()
        {
            var service = new WindowsDienstService(Logger);
            service.InstallService(Name, "/old/SroService64.exe");
            service.StartService(Name);
            // Clearing the setup lines keeps the DoesNotContain check below from matching this
            // test's own InstallService call.
            File.Delete(LogFile);

            Install(new Installer1());

            string[] fields = Service(Name);
            Assert.Equal("Stopped", fields[1]);
            Assert.Equal(Quoted(Path.Combine(Folder, "SroService64.exe")), fields[2]);
            Assert.Contains("[GetServiceStatus] Success! (Running)", Log);
            Assert.Contains("[StopService] Success!", Log);
            // No InstallService line means the running service was stopped and its record updated,
            // not created again.
            Assert.DoesNotContain("[InstallService]", Log);
        }

        [Fact]
        public void Commit_LogsTheStartMessageOnlyWhenTheSavedFlagIsTrue_AndRollbackLogs()
        {
            var logger = new Logger2List();
            var installer = new Installer1(logger, Temp);

            installer.Commit(new Hashtable());
            // The counts are cumulative: after the first Commit, which has no
            // StartWindowsServiceAfterCommit key, the count must be 0. After the second Commit,
            // with the key set to true, it must be exactly 1.
            int withoutFlag = logger.Logs.Count(l => l.Message.EndsWith("[Commit] Windows Dienst sollte gestartet werden!!!"));
            installer.Commit(new Hashtable { ["StartWindowsServiceAfterCommit"] = true });
            int withFlag = logger.Logs.Count(l => l.Message.EndsWith("[Commit] Windows Dienst sollte gestartet werden!!!"));
            installer.Rollback(new Hashtable());

            Assert.Equal(0, withoutFlag);
            Assert.Equal(1, withFlag);
            // Both Commit calls log success whether or not the flag is set, giving 2.
            Assert.Equal(2, logger.Logs.Count(l => l.Message.EndsWith("[Commit] Success!")));
            Assert.Contains(logger.Logs, l => l.Message.EndsWith("[Rollback] Success!"));
        }

        [Fact]
        public void Uninstall_StopsARunningServiceAndDeletesIt()
        {
            IDictionary state = Install(new Installer1());
            var installer = new Installer1();
            // Starting the installed service makes Uninstall go through its stop step before
            // deletion.
            new WindowsDienstService(Logger).StartService(Name);
            File.Delete(LogFile);

            Uninstall(installer, state);

            Assert.Null(Service(Name));
            Assert.Contains("[StopService] Success!", Log);
            Assert.Contains("[UninstallService] Success!", Log);
        }

        [Fact]
        public void Installer1_RunsTheSameStepsWithTheCallersLoggerAndFolder()
        {
            var logger = new Logger2List();
            var installer = new Installer1(logger, Path.Combine(Temp, "first"));
            string folder = Path.Combine(Temp, "second");
            // SetCurrentPath replaces the folder given to the constructor, so the binPath must
            // point into "second", not "first".
            installer.SetCurrentPath(folder);

            Install(installer);

            Assert.Equal(Quoted(Path.Combine(folder, "SroService64.exe")), Service(Name)[2]);
            // Entries carry the source "Installer1.cs" even when the caller supplies the logger.
            Assert.Contains(logger.Logs, l => l.Source == "Installer1.cs" && l.Message.EndsWith("[Install] Success!"));
            // With a caller's logger, nothing is written to the log.txt beside the assembly.
            Assert.False(File.Exists(LogFile));
        }
    }
}
