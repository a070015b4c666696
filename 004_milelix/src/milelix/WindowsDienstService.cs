/*
 * Manages Windows services by running the sc.exe tool in a hidden window for create, delete,
 * start, stop and config changes, and reads status through ServiceController. Each sc.exe call
 * builds an argument string, waits for the tool to exit with no timeout, and logs success for exit
 * code 0 or the code otherwise. Exceptions are logged and swallowed. GetServiceStatus's string is
 * the only result any caller gets back. Display names, descriptions and login values pass through
 * EscapeQuotedArgument before being wrapped in quotes.
 */
namespace milelix
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.ServiceProcess;
    using System.Text;

    public class WindowsDienstService
    {
        private ILogger _logger;

        private static string _loggerSource = "Installer1.cs";

        public WindowsDienstService(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Escapes text for use inside a double-quoted command-line argument. Backslashes stay as
        /// typed unless they come before a quote or the end, where they are doubled, and each quote
        /// gains one escaping backslash. Example: a\"b becomes a\\\"b, and C:\dir\ becomes
        /// C:\dir\\, so the closing quote the caller adds stays a real quote. Null gives an empty
        /// string.
        /// </summary>
        private static string EscapeQuotedArgument(string value)
        {
            var sb = new StringBuilder();
            int backslashes = 0;
            foreach (char c in value ?? "")
            {
                // Backslashes are only counted here, because how many to write depends on the
                // character that follows.
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // Before a quote, n backslashes become 2n+1: the doubled run plus one that escapes
                // the quote. Before any other character they are written unchanged.
                sb.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                sb.Append(c);
            }
            // A trailing run is doubled because the caller puts a closing quote right after this
            // text.
            sb.Append('\\', backslashes * 2);
            return sb.ToString();
        }

        /// <summary>
        /// Sets the account and password the service runs under with sc config obj= and password=.
        /// Both values are escaped and quoted, and the outcome is only logged.
        /// </summary>
        public void SetServiceLogin(string serviceName, string username, string password)
        {
            _logger.Log(_loggerSource, "[SetServiceLogin]...");

            try
            {
                ProcessStartInfo processStartInfo = new ProcessStartInfo();
                processStartInfo.WindowStyle = ProcessWindowStyle.Hidden; // https://stackoverflow.com/a/3237314
                processStartInfo.FileName = "sc.exe";
                processStartInfo.Arguments = "config " + serviceName + " obj= \"" + EscapeQuotedArgument(username) + "\" password= \"" + EscapeQuotedArgument(password) + "\"";

                using Process process = Process.Start(processStartInfo);
                // WaitForExit has no timeout, so the caller is blocked until sc.exe ends. Exit
                // code 0 is taken as success.
                process.WaitForExit();
                if (process.ExitCode == 0)
                    _logger.Log(_loggerSource, "[SetServiceLogin] Success!");
                else
                    _logger.Log(_loggerSource, $"[SetServiceLogin] ExitCode: {process.ExitCode}");
            }
            catch (Exception e)
            {
                _logger.Log(_loggerSource, "[SetServiceLogin] Exception: " + e.Message);
            }
        }

        /// <summary>
        /// Asks for a start with sc start. A caller that needs the Running state must poll
        /// GetServiceStatus itself, as Init does for Stopped.
        /// </summary>
        public void StartService(string serviceName)
        {
            _logger.Log(_loggerSource, "[StartService]...");

            try
            {
                ProcessStartInfo processStartInfo = new ProcessStartInfo();
                processStartInfo.WindowStyle = ProcessWindowStyle.Hidden; // https://stackoverflow.com/a/3237314
                processStartInfo.FileName = "sc.exe";
                processStartInfo.Arguments = "start " + serviceName;

                using Process process = Process.Start(processStartInfo);
                process.WaitForExit();
                if (process.ExitCode == 0)
                    _logger.Log(_loggerSource, "[StartService] Success!");
                else
                    _logger.Log(_loggerSource, $"[StartService] ExitCode: {process.ExitCode}");
            }
            catch (Exception e)
            {
                _logger.Log(_loggerSource, $"[StartService] Exception: {e.Message}");
            }
        }

        /// <summary>
        /// Sends sc stop. Init polls afterwards until the service is Stopped, while Uninstall does
        /// not.
        /// </summary>
        public void StopService(string serviceName)
        {
            _logger.Log(_loggerSource, "[StopService]...");

            try
            {
                ProcessStartInfo processStartInfo = new ProcessStartInfo();
                processStartInfo.WindowStyle = ProcessWindowStyle.Hidden; // https://stackoverflow.com/a/3237314
                processStartInfo.FileName = "sc.exe";
                processStartInfo.Arguments = "stop " + serviceName;

                using Process process = Process.Start(processStartInfo);
                process.WaitForExit();
                if (process.ExitCode == 0)
                    _logger.Log(_loggerSource, "[StopService] Success!");
                else
                    _logger.Log(_loggerSource, $"[StopService] ExitCode: {process.ExitCode}");
            }
            catch (Exception e)
            {
                _logger.Log(_loggerSource, $"[StopService] Exception: {e.Message}");
            }
        }

        /// <summary>
        /// Registers a new service with sc create and wraps the path in escaped quotes so the
        /// stored command keeps it as one token. Example: C:\Program Files\App\SroService64.exe
        /// gives binPath="\"C:\Program Files\App\SroService64.exe\"". A nonzero exit is only
        /// logged.
        /// </summary>
        public void InstallService(string serviceName, string serviceBinPath)
        {
            _logger.Log(_loggerSource, $"[InstallService]...");

            try
            {
                // https://stackoverflow.com/a/15891201
                // https://stackoverflow.com/a/55324019
                string arg = "create " + serviceName + " binPath=\"" + "\\\"" + serviceBinPath + "\\\"" + "\"";

                ProcessStartInfo processStartInfo = new ProcessStartInfo();
                processStartInfo.WindowStyle = ProcessWindowStyle.Hidden; // https://stackoverflow.com/a/3237314
                processStartInfo.FileName = "sc.exe";
                processStartInfo.Arguments = arg;

                using Process process = Process.Start(processStartInfo);
                process.WaitForExit();
                if (process.ExitCode == 0)
                    _logger.Log(_loggerSource, "[InstallService] Success!");
                else
                    _logger.Log(_loggerSource, $"[InstallService] ExitCode: {process.ExitCode}");
            }
            catch (Exception e)
            {
                _logger.Log(_loggerSource, $"[InstallService] Exception: {e.Message}");
            }
        }

        /// <summary>
        /// Removes the service registration with sc delete, and a nonzero exit is only logged.
        /// </summary>
        public void UninstallService(string serviceName)
        {
            _logger.Log(_loggerSource, $"[UninstallService]...");

            try
            {
                // https://stackoverflow.com/a/55324019
                string arg = "delete " + serviceName;

                ProcessStartInfo processStartInfo = new ProcessStartInfo();
                processStartInfo.WindowStyle = ProcessWindowStyle.Hidden; // https://stackoverflow.com/a/3237314
                processStartInfo.FileName = "sc.exe";
                processStartInfo.Arguments = arg;

                using Process process = Process.Start(processStartInfo);
                process.WaitForExit();
                if (process.ExitCode == 0)
                    _logger.Log(_loggerSource, "[UninstallService] Success!");
                else
                    _logger.Log(_loggerSource, $"[UninstallService] ExitCode: {process.ExitCode}");
            }
            catch (Exception e)
            {
                _logger.Log(_loggerSource, $"[UninstallService] Exception: {e.Message}");
            }
        }

        /// <summary>
        /// Returns the ServiceControllerStatus name, such as "Running", "Stopped" or "StopPending".
        /// It returns "Service not found" when no installed service has that name, and an empty
        /// string when the query throws. Installer1 branches on these exact strings.
        /// </summary>
        public string GetServiceStatus(string serviceName)
        {
            _logger.Log(_loggerSource, "[GetServiceStatus]...");

            string status = String.Empty;
            try
            {
                ServiceController[] services = ServiceController.GetServices();
                // Existence is checked first because reading Status for an unknown name throws.
                // The names are compared with ==, so case must match.
                bool serviceStillExists = services.Any(s => s.ServiceName == serviceName);
                // Each enumerated controller is disposed, since they were needed only for the name
                // test.
                Array.ForEach(services, s => s.Dispose());

                if (serviceStillExists == true)
                {
                    using ServiceController serviceController = new ServiceController(serviceName);
                    status = serviceController.Status.ToString(); // https://stackoverflow.com/a/14506813
                }
                else
                {
                    status = "Service not found";
                }

                _logger.Log(_loggerSource, $"[GetServiceStatus] Success! ({status})");
            }
            catch (Exception e)
            {
                _logger.Log(_loggerSource, $"[GetServiceStatus] Exception: {e.Message}");
            }

            return status;
        }

        /// <summary>
        /// Changes the display name with sc config DisplayName= and escapes it, so quotes and
        /// trailing backslashes in the name are passed through intact.
        /// </summary>
        public void SetDisplayName(string serviceName, string displayName)
        {
            _logger.Log(_loggerSource, "[SetDisplayName]...");
            try
            {
                // https://stackoverflow.com/a/15891201
                // https://stackoverflow.com/a/55324019
                string arg = "config " + serviceName + " DisplayName=\"" + EscapeQuotedArgument(displayName) + "\"";

                ProcessStartInfo processStartInfo = new ProcessStartInfo();
                processStartInfo.WindowStyle = ProcessWindowStyle.Hidden; // https://stackoverflow.com/a/3237314
                processStartInfo.FileName = "sc.exe";
                processStartInfo.Arguments = arg;

                using Process process = Process.Start(processStartInfo);
                process.WaitForExit();
                if (process.ExitCode == 0)
                    _logger.Log(_loggerSource, "[SetDisplayName] Success!");
                else
                    _logger.Log(_loggerSource, $"[SetDisplayName] ExitCode: {process.ExitCode}");
            }
            catch (Exception e)
            {
                _logger.Log(_loggerSource, $"[SetDisplayName] Exception: {e.Message}");
            }
        }

        /// <summary>
        /// Points an existing service at serviceBinPath with sc config binPath=, quoted the same
        /// way as in InstallService. Install calls this after every install so the path follows the
        /// current folder.
        /// </summary>
        public void SetBinPath(string serviceName, string serviceBinPath)
        {
            _logger.Log(_loggerSource, "[SetBinPath]... (" + serviceName + " '" + serviceBinPath + "')");
            try
            {
                // https://stackoverflow.com/a/15891201
                // https://stackoverflow.com/a/55324019
                string arg = "config " + serviceName + " binPath=\"" + "\\\"" + serviceBinPath + "\\\"" + "\"";

                ProcessStartInfo processStartInfo = new ProcessStartInfo();
                processStartInfo.WindowStyle = ProcessWindowStyle.Hidden; // https://stackoverflow.com/a/3237314
                processStartInfo.FileName = "sc.exe";
                processStartInfo.Arguments = arg;

                using Process process = Process.Start(processStartInfo);
                process.WaitForExit();
                if (process.ExitCode == 0)
                    _logger.Log(_loggerSource, "[SetBinPath] Success!");
                else
                    _logger.Log(_loggerSource, $"[SetBinPath] ExitCode: {process.ExitCode}");
            }
            catch (Exception e)
            {
                _logger.Log(_loggerSource, $"[SetBinPath] Exception: {e.Message}");
            }
        }

        /// <summary>
        /// Sets the description with sc description. The text is escaped first, so an embedded "x"
        /// reaches sc as \"x\".
        /// </summary>
        public void SetDescription(string serviceName, string description)
        {
            _logger.Log(_loggerSource, "[AddDescription]... (" + serviceName + " '" + description + "')");

            try
            {
                // https://stackoverflow.com/a/15891201
                // https://stackoverflow.com/a/55324019
                string arg = "description " + serviceName + " \"" + EscapeQuotedArgument(description) + "\"";

                ProcessStartInfo processStartInfo = new ProcessStartInfo();
                processStartInfo.WindowStyle = ProcessWindowStyle.Hidden; // https://stackoverflow.com/a/3237314
                processStartInfo.FileName = "sc.exe";
                processStartInfo.Arguments = arg;

                using Process process = Process.Start(processStartInfo);
                process.WaitForExit();
                if (process.ExitCode == 0)
                    _logger.Log(_loggerSource, "[SetDescription] Success!");
                else
                    _logger.Log(_loggerSource, $"[SetDescription] ExitCode: {process.ExitCode}");
            }
            catch (Exception e)
            {
                _logger.Log(_loggerSource, $"[SetDescription] Exception: {e.Message}");
            }
        }
    }
}
