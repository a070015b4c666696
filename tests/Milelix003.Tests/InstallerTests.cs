/*
 * Runs Installer1 through the installutil-style sequences in HostTest, then checks the service
 * record in the services file and the log.txt next to the installer assembly. HostTest's
 * constructor clears both before each test, so every fact starts with no service and no log. A
 * test that needs an existing service creates it with WindowsDienstService and then deletes
 * log.txt, so its assertions see only what the installer wrote.
 */
using System.Collections;
using System.IO;
using milelix;
using ReportOrganizer.SetupCustomAction;
using Xunit;

namespace Milelix003.Tests
{
    public class InstallerTests : HostTest
    {
        [Fact]
        public void Install_CreatesTheServiceWithItsValues_AndLogsBesideTheDll()
        {
            Install(new Installer1());

            // Field order is name, status, binPath, DisplayName, description, obj; the binPath is
            // stored quoted, and obj is expected to be empty.
            Assert.Equal(new[] { Name, "Stopped", Quoted(Path.Combine(Folder, "SroService64.exe")), "Sro Service (64-BIT)",
                "Smart Report Organizer scheduling engine.", "" }, Service(Name));
            string log = Log;
            Assert.Contains("[GetServiceStatus] ✅ Success! (Service not found)", log);
            Assert.Contains("[BeforeInstall] ✅ Success!", log);
            Assert.Contains("[InstallService] ✅ Success!", log);
            Assert.Contains("[SetDescription] ✅ Success!", log);
            Assert.Contains("[Install] ✅ Success!", log);
        }

        [Fact]
        public void Install_OverARunningService_StopsItAndUpdatesWithoutASecondCreate()
        {
            var service = new WindowsDienstService(Logger);
            service.InstallService(Name, "/old/SroService64.exe");
            service.StartService(Name);
            // Clearing the setup lines keeps the DoesNotContain check below from matching the
            // InstallService call made here.
            File.Delete(LogFile);

            Install(new Installer1());

            string[] fields = Service(Name);
            Assert.Equal("Stopped", fields[1]);
            Assert.Equal(Quoted(Path.Combine(Folder, "SroService64.exe")), fields[2]);
            Assert.Contains("[GetServiceStatus] ✅ Success! (Running)", Log);
            Assert.Contains("[StopService] ✅ Success!", Log);
            // No InstallService entry means the existing record was stopped and updated in place,
            // not created a second time.
            Assert.DoesNotContain("[InstallService]", Log);
        }

        [Fact]
        public void CommitAndRollback_Log()
        {
            // Commit and Rollback are called directly with empty state and no Before/After events,
            // so each one's own log line is checked on its own.
            var installer = new Installer1();
            installer.Commit(new Hashtable());
            installer.Rollback(new Hashtable());

            Assert.Contains("[Commit] ✅ Success!", Log);
            Assert.Contains("[Rollback] ✅ Success!", Log);
        }

        [Fact]
        public void Uninstall_StopsARunningServiceAndDeletesIt()
        {
            IDictionary state = Install(new Installer1());
            // A separate Installer1 receives the state returned by Install, as a later uninstall
            // run would.
            var installer = new Installer1();
            // Starting the service first makes Uninstall stop it before deleting it, which the
            // StopService assertion checks.
            new WindowsDienstService(Logger).StartService(Name);
            File.Delete(LogFile);

            Uninstall(installer, state);

            Assert.Null(Service(Name));
            Assert.Contains("[StopService] ✅ Success!", Log);
            Assert.Contains("[UninstallService] ✅ Success!", Log);
        }
    }
}
