/*
 * Tests the library services one at a time against the fresh temp folder, services file and
 * log.txt that HostTest prepares. These are WindowsDienstService via the sc.exe on PATH,
 * FolderPermissionService, FileService, and the two loggers Logger2Txt and Logger2List. The
 * Logger2Txt used here takes the source per call, not in its constructor. Both loggers keep the
 * last source given, so a later message-only call reuses it. Assertions read back the service
 * record, the file system, the log text or the Logs list, and check that failures are logged
 * rather than thrown.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using milelix;
using Xunit;

namespace Milelix004.Tests
{
    public class LibraryTests : HostTest
    {
        [Fact]
        public void WindowsDienstService_CreatesConfiguresStartsStopsAndDeletes()
        {
            var service = new WindowsDienstService(Logger);
            Assert.Equal("Service not found", service.GetServiceStatus("svc"));

            // A space in the path, quotes and a trailing backslash in the login name, and quotes
            // inside the display name and description all have to reach sc intact, as the record
            // below checks.
            service.InstallService("svc", "/opt/a b/x.exe");
            service.SetServiceLogin("svc", @"NT AUTHORITY\Network ""x"" \", "p\"w");
            service.SetDisplayName("svc", "Alpha \"quoted\" service");
            service.SetDescription("svc", "one \"two\"");
            service.StartService("svc");
            Assert.Equal("Running", service.GetServiceStatus("svc"));
            // binPath is stored quoted, the other values are stored unchanged, and obj holds only
            // the account name; the password is not recorded.
            Assert.Equal(new[] { "svc", "Running", "\"/opt/a b/x.exe\"", "Alpha \"quoted\" service", "one \"two\"", @"NT AUTHORITY\Network ""x"" \" },
                Service("svc"));

            service.StopService("svc");
            Assert.Equal("Stopped", service.GetServiceStatus("svc"));
            service.UninstallService("svc");
            Assert.Equal("Service not found", service.GetServiceStatus("svc"));
            Assert.Contains("[SetServiceLogin] Success!", Log);
        }

        [Fact]
        public void FailingScCall_LogsItsExitCode()
        {
            // "missing" was never created, so sc fails and the exit code 1 is expected in the log,
            // with no exception.
            new WindowsDienstService(Logger).StartService("missing");

            Assert.Contains("[StartService] ExitCode: 1", Log);
        }

        [Fact]
        public void FolderPermissionService_EveryoneSid_AndPermissionOutcomeLogged()
        {
            var permission = new FolderPermissionService(Logger);
            var sid = permission.GetSidForEveryone();
            permission.AddDirectoryPermission(Temp, sid, FileSystemRights.Modify, AccessControlType.Allow);

            Assert.Equal("S-1-1-0", sid.Value);
            // S-1-1-0 is the well-known Everyone SID; on Mono, detected by the Mono.Runtime type,
            // the permission change is expected to be logged as a caught exception, and elsewhere
            // as a success.
            Assert.Contains(Type.GetType("Mono.Runtime") != null ? "[AddDirectoryPermission] Exception: " : "[AddDirectoryPermission] Success!", Log);
        }

        [Fact]
        public void DeleteFile_DeletesAndLogsTheName()
        {
            string file = Path.Combine(Temp, "old.dat");
            File.WriteAllText(file, "x");

            new FileService(Logger).DeleteFile(file);

            Assert.False(File.Exists(file));
            Assert.Contains("DeleteFile: old.dat", Log);
        }

        [Fact]
        public void DeleteFile_MissingFileOrFailure_IsLoggedNotThrown()
        {
            string folder = Path.Combine(Temp, "a-folder");
            Directory.CreateDirectory(folder);
            var files = new FileService(Logger);

            // Neither a missing file nor a directory may throw; each logs its name, the directory
            // logs an access-denied message with its full path, and the directory remains.
            files.DeleteFile(Path.Combine(Temp, "gone.dat"));
            files.DeleteFile(folder);

            Assert.Contains("DeleteFile: gone.dat", Log);
            Assert.Contains("DeleteFile: a-folder", Log);
            Assert.Contains(folder + "' is denied", Log);
            Assert.True(Directory.Exists(folder));
        }

        [Fact]
        public void Logger2Txt_AppendsDatedSourceLines_CreatingTheFolder()
        {
            string file = Path.Combine(Temp, "new", "sub", "log.txt");
            // The folders "new" and "sub" do not exist yet, so writing checks that the directory
            // chain is created.
            var logger = new Logger2Txt(file);
            logger.Log("src", "one");
            // No source is passed here; the line still ends ": [src] two" because the previous
            // call's source is kept.
            logger.Log("two");

            string[] lines = File.ReadAllLines(file);
            Assert.Equal(2, lines.Length);
            Assert.EndsWith(": [src] two", lines[1]);
            // Whatever precedes the ": [src] one" suffix must parse as a date, otherwise
            // DateTime.Parse throws and the test fails.
            DateTime.Parse(lines[0].Substring(0, lines[0].Length - ": [src] one".Length));
        }

        [Fact]
        public void Logger2List_AddsLogEntries_KeepingTheLastSource()
        {
            var logger = new Logger2List();
            logger.Log("src", "one");
            logger.Log("two");
            // A null message still produces an entry, and its Message ends with ": " and nothing
            // after it.
            logger.Log("other", null);

            // Sources go "src", "src" (carried over from the first call), then "other".
            Assert.Equal(new[] { "src", "src", "other" }, logger.Logs.Select(l => l.Source));
            Assert.EndsWith(": two", logger.Logs[1].Message);
            Assert.EndsWith(": ", logger.Logs[2].Message);
        }

        [Fact]
        public void Logger2Txt_UnwritablePath_DoesNotThrow()
        {
            string blocker = Path.Combine(Temp, "a-file");
            File.WriteAllText(blocker, "");

            // The log folder would have to be created where a plain file already exists; Log must
            // return normally and the blocker file must stay empty.
            new Logger2Txt(Path.Combine(blocker, "log.txt")).Log("src", "lost");

            Assert.Equal("", File.ReadAllText(blocker));
        }
    }
}
