/*
 * Runs as an installer custom action that registers, configures and removes a Windows service
 * whose name and executable depend on the bitness of the hosting process. Init picks the service
 * name, display name, description and binary path, then stops the service if it is running,
 * waiting up to a minute for it to stop. Init runs in each constructor and again in BeforeInstall.
 * Install grants Everyone read and execute on the install folder, creates the service with sc.exe
 * when it is missing, then rewrites its path, display name and description. Uninstall stops and
 * deletes the service, while Commit and Rollback only log.
 */
namespace ReportOrganizer.SetupCustomAction
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Configuration.Install;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Threading;
    using milelix;

    /// <summary>
    /// RunInstaller(true) lets installer tooling find this class and create it through the
    /// parameterless constructor.
    /// </summary>
    [RunInstaller(true)]
    public class Installer1 : Installer
    {
        /// <summary>
        /// Both constructors replace a null value with a text log, so every later method assumes it
        /// is set.
        /// </summary>
        public ILogger _logger;

        private string _currentPath;
        /// <summary>
        /// Either "32-BIT" or "64-BIT", set by Init and shown in the Install and Rollback log
        /// lines.
        /// </summary>
        private string _bit;

        /// <summary>
        /// These four fields are set only by Init, and the binary path is built from _currentPath
        /// as it was when Init last ran.
        /// </summary>
        private string _serviceBinPath;
        private string _serviceName;
        private string _serviceDisplayName;
        private string _serviceDescription;

        private static string _loggerSource = "Installer1.cs";

        public Installer1()
        {
            _currentPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // https://stackoverflow.com/a/137531
            BeforeInstall += new InstallEventHandler(Installer1_BeforeInstall);
            
            // Nothing has assigned _logger yet at this point, so a log.txt is created next to the
            // assembly.
            if (_logger == null)
                _logger = new Logger2Txt(Path.Combine(_currentPath, "log.txt"));

            _logger.Log(_loggerSource, "[CT]...");
            
            // Init needs both _logger and _currentPath, so it runs only after both are assigned.
            Init();

            _logger.Log(_loggerSource, "[CT] Success!");
        }

        /// <summary>
        /// A null logger falls back to log.txt inside currentPath, and Path.Combine then throws if
        /// currentPath is null.
        /// </summary>
        public Installer1(ILogger logger, string currentPath)
        {
            _logger = logger;
            _currentPath = currentPath;

            // https://stackoverflow.com/a/137531
            BeforeInstall += new InstallEventHandler(Installer1_BeforeInstall);

            if (_logger == null)
                _logger = new Logger2Txt(Path.Combine(_currentPath, "log.txt"));

            _logger.Log(_loggerSource, "[CT]...");

            Init();

            _logger.Log(_loggerSource, "[CT] Success!");
        }

        /// <summary>
        /// Example: a 64-bit host gets sro64service and SroService64.exe in _currentPath, while a
        /// 32-bit host gets the sro32service names.
        /// </summary>
        private void Init()
        {
            _logger.Log(_loggerSource, $"[Init]...");

            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so the host process
            // decides which service is handled, not the OS.
            _bit = IntPtr.Size == 8 ? "64-BIT" : "32-BIT"; // https://stackoverflow.com/a/336477

            if (_bit == "32-BIT")
            {
                _serviceName = "sro32service";
                _serviceDisplayName = "Sro Service (32-BIT)";
                _serviceDescription = "Smart Report Organizer scheduling engine.";
                _serviceBinPath = Path.Combine(_currentPath, "SroService32.exe");
            }
            else
            {
                _serviceName = "sro64service";
                _serviceDisplayName = "Sro Service (64-BIT)";
                _serviceDescription = "Smart Report Organizer scheduling engine.";
                _serviceBinPath = Path.Combine(_currentPath, "SroService64.exe");
            }

            WindowsDienstService service = new WindowsDienstService(_logger);

            
            string status = service.GetServiceStatus(_serviceName);
            // Only "Running" triggers the stop. StopPending, Paused, "Service not found" and an
            // empty result from a failed query all skip it.
            if (status == "Running")
            {
                // The deadline is one minute away, so the one-second sleeps allow about 60 status
                // checks at most.
                TimeSpan timeout = TimeSpan.FromMinutes(1.0);
                DateTime expire = DateTime.Now + timeout;
                service.StopService(_serviceName);
                // The loop ends on "Stopped" or at the deadline. Any other status keeps it
                // polling, and running out of time raises nothing.
                do
                {
                    Thread.Sleep(1000);
                    status = service.GetServiceStatus(_serviceName);
                }
                while (status != "Stopped" && DateTime.Now < expire);
            }

            _logger.Log(_loggerSource, "[Init] Success!");
        }

        /// <summary>
        /// Changes only the folder that Install's permission step uses. The service binary path
        /// keeps Init's value until Init runs again, for example from BeforeInstall.
        /// </summary>
        public void SetCurrentPath(string path)
        {
            _logger.Log(_loggerSource, $"[SetCurrentPath]... ({path})");
            _currentPath = path;
            _logger.Log(_loggerSource, "[SetCurrentPath] Success!");
        }

        public override void Install(IDictionary stateSaver)
        {
            // base.Install raises BeforeInstall, so Init has run again before the steps below.
            base.Install(stateSaver);

            _logger.Log(_loggerSource, $"[Install]... ({_bit})");

            FolderPermissionService pS = new FolderPermissionService(_logger);
            SecurityIdentifier identifier = pS.GetSidForEveryone();
            // Everyone gets ReadAndExecute on the folder, inherited by its files and subfolders. A
            // failure here is only logged.
            pS.AddDirectoryPermission(_currentPath, identifier, FileSystemRights.ReadAndExecute, AccessControlType.Allow);

            WindowsDienstService service = new WindowsDienstService(_logger);

            string status = service.GetServiceStatus(_serviceName);
            // The service is created only for the "Service not found" result. An empty status from
            // a failed query skips creation.
            if (status == "Service not found")
                service.InstallService(_serviceName, _serviceBinPath);

            // These three calls run for new and existing services alike, so an existing service is
            // pointed at this folder's binary and relabelled.
            service.SetBinPath(_serviceName, _serviceBinPath);
            service.SetDisplayName(_serviceName, _serviceDisplayName);
            service.SetDescription(_serviceName, _serviceDescription);

            _logger.Log(_loggerSource, $"[Install] Success!");
        }

        /// <summary>
        /// Reads the StartWindowsServiceAfterCommit entry from savedState. When the flag is set,
        /// only a log line is written and nothing is started here.
        /// </summary>
        public override  void Commit(IDictionary savedState)
        {
            base.Commit(savedState);

            _logger.Log(_loggerSource, $"[Commit]...");

            // https://stackoverflow.com/a/7423723
            var pair = savedState.Cast<DictionaryEntry>().Where(p => p.Key.Equals("StartWindowsServiceAfterCommit")).FirstOrDefault();

            bool startWindowsServiceAfterCommit = false;
            // A missing key gives a default DictionaryEntry whose Value is null, and any null or
            // non-bool value leaves the flag false.
            if (pair.Value is bool)
                startWindowsServiceAfterCommit = (bool)pair.Value;

            if (startWindowsServiceAfterCommit == true)
                _logger.Log(_loggerSource, "[Commit] Windows Dienst sollte gestartet werden!!!");

            _logger.Log(_loggerSource, "[Commit] Success!");
        }

        /// <summary>
        /// After the base call this only logs; it makes no service changes.
        /// </summary>
        public override void Rollback(IDictionary savedState)
        {
            base.Rollback(savedState);

            _logger.Log(_loggerSource, $"[Rollback]... ({_bit})");

            _logger.Log(_loggerSource, $"[Rollback] Success!");
        }

        /// <summary>
        /// Sends a stop request when the service is Running, then issues the delete at once without
        /// polling as Init does. Failures reported by sc are logged, not thrown.
        /// </summary>
        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);
            
            _logger.Log(_loggerSource, "[Uninstall]...");
            
            WindowsDienstService service = new WindowsDienstService(_logger);
            string status = service.GetServiceStatus(_serviceName);
            if (status == "Running")
                service.StopService(_serviceName);
            service.UninstallService(_serviceName);

            _logger.Log(_loggerSource, "[Uninstall] Success!");
        }

        /// <summary>
        /// Running Init here makes the service fields and the stop step use _currentPath as it is
        /// now, including a value set through SetCurrentPath.
        /// </summary>
        private void Installer1_BeforeInstall(object sender, InstallEventArgs e)
        {
            _logger.Log(_loggerSource, "[BeforeInstall]...");

            Init();

            _logger.Log(_loggerSource, "[BeforeInstall] Success!");
        }
    }
}
