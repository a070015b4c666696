/*
 * Installer class, picked up through RunInstaller(true), that registers, configures and removes a
 * scheduling service whose executable sits beside this assembly. The constructor picks the 32- or
 * 64-bit service name and path from the process bitness and stops that service if it is running.
 * It therefore sets every field before the installer calls Install or Uninstall. Install grants
 * Everyone read and execute on the folder, creates the service if it is absent, then rewrites its
 * path, display name and description; Uninstall stops and deletes it. Failures in these steps go
 * to log.txt in the same folder instead of being thrown.
 */
using milelix;
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using System.Threading;

namespace ReportOrganizer.SetupCustomAction
{

    [RunInstaller(true)]
    public class Installer1 : Installer
    {

        #region Fields

        /// <summary>
        /// Every method below logs through this field, so it must be non-null; the constructor
        /// assigns it before any other work.
        /// </summary>
        public ILogger _logger;

        /// <summary>
        /// Folder of the executing assembly, the base for log.txt, the service executable and the
        /// permission grant.
        /// </summary>
        string _currentPath;
        string _bit;
        string _serviceBinPath;
        string _serviceName;
        string _serviceDisplayName;
        string _serviceDescription;

        /// <summary>
        /// Written as the [source] tag of every log line.
        /// </summary>
        string _loggerSource = "Version 5.82";

        #endregion

        #region Constructors

        public Installer1()
        {
            // Set first, because the logger's file path and Init's executable paths are built from
            // it.
            _currentPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            this.BeforeInstall += Installer1_BeforeInstall;

            if (_logger == null)
                _logger = new Logger2Txt(_loggerSource, Path.Combine(_currentPath, "log.txt"));

            _logger.Log("■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■");

            _logger.Log("[CT]...");

            // Init must run here so _serviceName and _serviceBinPath are set before any override
            // reads them; it also stops a running service before any install step.
            Init();

            _logger.Log("[CT] ✅ Success!");
        }
        #endregion


        #region Methods

        private void Init()
        {
            _logger.Log(new string(' ', 4) + "[Init]...");

            // IntPtr.Size reflects the running process, not the OS: 8 in a 64-bit process, 4 in a
            // 32-bit one, so a 32-bit host on 64-bit Windows selects the 32-bit service.
            _bit = IntPtr.Size == 8 ? "64-BIT" : "32-BIT";

            if ("32-BIT" == _bit)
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
            string serviceStatus = service.GetServiceStatus(_serviceName);
            // Only an exact "Running" triggers a stop; StopPending, Paused, or the empty string
            // from a failed query leave the service as it is.
            if (serviceStatus == "Running")
            {
                // stop the service if it is running
                TimeSpan timeout = TimeSpan.FromMinutes(1);
                DateTime expire = DateTime.Now + timeout;

                service.StopService(_serviceName);
                // Polls once a second until Stopped or one minute has passed, so at most about 60
                // polls; after the timeout Init carries on without error.
                do
                {
                    Thread.Sleep(1000);
                    serviceStatus = service.GetServiceStatus(_serviceName);
                } while (serviceStatus != "Stopped" && DateTime.Now < expire);
            }

            _logger.Log(new string(' ', 4) + "[Init] ✅ Success!");
        }

        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);

            _logger.Log("-----------------------------------------------------------------");
            _logger.Log("[Install]...");

            // Grants Everyone ReadAndExecute on the install folder, inherited by files and
            // subfolders; a failure is only logged and Install continues.
            FolderPermissionService permission = new FolderPermissionService(_logger);
            SecurityIdentifier securityIdentifierForEveryone = permission.GetSidForEveryone();
            permission.AddDirectoryPermission(_currentPath,
                securityIdentifierForEveryone,
                FileSystemRights.ReadAndExecute,
                AccessControlType.Allow);

            WindowsDienstService service = new WindowsDienstService(_logger);
            string serviceStatus = service.GetServiceStatus(_serviceName);
            // A reinstall reuses an existing service instead of creating it. The three config
            // calls below run in either case and overwrite its path, name and description. An
            // empty status from a failed query skips creation but still runs them.
            if (serviceStatus == "Service not found")
                service.InstallService(_serviceName, _serviceBinPath);
            service.SetBinPath(_serviceName, _serviceBinPath);
            service.SetDisplayName(_serviceName, _serviceDisplayName);
            service.SetDescription(_serviceName, _serviceDescription);

            _logger.Log("[Install] ✅ Success!");
        }

        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);
            _logger.Log("-----------------------------------------------------------------");
            _logger.Log("[Commit]...");

            _logger.Log("[Commit] ✅ Success!");
        }

        public override void Rollback(IDictionary savedState)
        {
            base.Rollback(savedState);
            _logger.Log("-----------------------------------------------------------------");
            _logger.Log("[Rollback]...");

            _logger.Log("[Rollback] ✅ Success!");
        }

        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);
            _logger.Log("-----------------------------------------------------------------");
            _logger.Log("[Uninstall]...");

            WindowsDienstService service = new WindowsDienstService(_logger);
            string serviceStatus = service.GetServiceStatus(_serviceName);
            // The stop is requested without waiting for Stopped before the delete below.
            if (serviceStatus == "Running")
                service.StopService(_serviceName);

            service.UninstallService(_serviceName);

            _logger.Log("[Uninstall] ✅ Success!");
        }

        // Event Handlers

        void Installer1_BeforeInstall(object sender, InstallEventArgs e)
        {
            // Wired up in the constructor; like Commit and Rollback it only writes start and
            // success markers.
            _logger.Log("-----------------------------------------------------------------");
            _logger.Log("[BeforeInstall]...");

            _logger.Log("[BeforeInstall] ✅ Success!");
        }

        #endregion

    }

}
