// Stand-in for the Windows Service Control Manager's service database: one plain text file, one service a line,
// fields separated by tabs (name, status, binPath, DisplayName, description, obj). Its path comes from the
// environment variable SC_STUB_SERVICES, else sc-services.txt in the temp folder. No locking, no real services.
namespace System.ServiceProcess
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    internal static class ServiceList
    {
        internal const int Name = 0, Status = 1, BinPath = 2, DisplayName = 3, Description = 4, Obj = 5, Count = 6;

        internal static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("SC_STUB_SERVICES");
                return string.IsNullOrEmpty(path) ? Path.Combine(Path.GetTempPath(), "sc-services.txt") : path;
            }
        }

        internal static List<string[]> Read()
        {
            if (!File.Exists(FilePath))
                return new List<string[]>();
            return File.ReadAllLines(FilePath).Where(l => l.Length > 0).Select(l => l.Split('\t')).ToList();
        }

        internal static void Write(List<string[]> services)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(dir);
            File.WriteAllLines(FilePath, services.Select(s => string.Join("\t", s.Select(f => (f ?? "").Replace('\t', ' ').Replace('\n', ' ')))));
        }

        internal static string[] Find(List<string[]> services, string name)
        {
            return services.FirstOrDefault(s => string.Equals(s[Name], name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
