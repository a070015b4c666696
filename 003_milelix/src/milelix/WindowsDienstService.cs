/*
 * Manages Windows services by running sc.exe in a hidden window for create, delete, start, stop
 * and configuration, and by querying ServiceController for status. Each sc.exe method builds one
 * argument line, waits for the process to exit and treats exit code 0 as success. Other exit codes
 * and exceptions are only logged, so callers never see an error and must use GetServiceStatus to
 * check outcomes. Quoted display names, descriptions and credentials pass through
 * EscapeQuotedArgument.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using System.Text.RegularExpressions;

namespace milelix
{

    public class WindowsDienstService
    {
        #region Fields

        ILogger _logger;
        #endregion

        #region Constructors

        /// <summary>
        /// Each method logs before its try block, so a null logger throws NullReferenceException on
        /// first use.
        /// </summary>
        public WindowsDienstService(ILogger logger)
        {
            _logger = logger;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the service login
        /// </summary>
        /// <param name="username">username or domain\username or NT-Autorität\NetzwerkDienst or .\LocalSystem</param>
        public void SetServiceLogin(string serviceName, string username, string password)
        {
            _logger.Log("[SetServiceLogin]...");
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.FileName = "sc.exe";
                // For example, user .\LocalSystem with an empty password gives config svc obj=
                // ".\LocalSystem" password= "", since empty input comes back from
                // EscapeQuotedArgument unchanged.
                startInfo.Arguments = "config " + serviceName + " " + "obj= " + '"' + EscapeQuotedArgument(username) + '"' + " " + "password= " + '"' + EscapeQuotedArgument(password) + '"';
                using Process exeProcess = Process.Start(startInfo);
                // WaitForExit has no timeout, so the caller blocks until sc.exe ends.
                exeProcess.WaitForExit();
                if (exeProcess.ExitCode == 0)
                    _logger.Log("[SetServiceLogin] ✅ Success!");
                else
                    _logger.Log(string.Format("[SetServiceLogin] ExitCode: {0}", exeProcess.ExitCode));
            }
            catch (Exception ex)
            {
                _logger.Log("[SetServiceLogin] Exception: " + ex.Message);
            }
        }

        public void StartService(string serviceName)
        {
            _logger.Log("[StartService]...");
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.FileName = "sc.exe";
                // sc start returns once the request is sent, so exit code 0 does not mean the
                // service is already running.
                startInfo.Arguments = "start " + serviceName;
                using Process exeProcess = Process.Start(startInfo);
                exeProcess.WaitForExit();
                if (exeProcess.ExitCode == 0)
                    _logger.Log("[StartService] ✅ Success!");
                else
                    _logger.Log(string.Format("[StartService] ExitCode: {0}", exeProcess.ExitCode));
            }
            catch (Exception ex)
            {
                _logger.Log("[StartService] Exception: " + ex.Message);
            }
        }

        public void StopService(string serviceName)
        {
            _logger.Log("[StopService]...");
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.FileName = "sc.exe";
                // sc stop also returns once the request is sent; Installer1.Init therefore polls
                // GetServiceStatus until Stopped.
                startInfo.Arguments = "stop " + serviceName;
                using Process exeProcess = Process.Start(startInfo);
                exeProcess.WaitForExit();
                if (exeProcess.ExitCode == 0)
                    _logger.Log("[StopService] ✅ Success!");
                else
                    _logger.Log(string.Format("[StopService] ExitCode: {0}", exeProcess.ExitCode));
            }
            catch (Exception ex)
            {
                _logger.Log("[StopService] Exception: " + ex.Message);
            }
        }

        public void InstallService(string serviceName, string serviceBinPath)
        {
            _logger.Log("[InstallService]...");
            try
            {
                // For sro64service at C:\Program Files\Sro\SroService64.exe this builds create
                // sro64service binPath="\"C:\Program Files\Sro\SroService64.exe\"". Command-line
                // parsing turns the backslash-escaped inner quotes into literal quotes, so sc
                // receives binPath="C:\Program Files\Sro\SroService64.exe" with the path still
                // quoted.
                var arguments = "create " + serviceName + " " + 'b' + 'i' + 'n' + 'P' + 'a' + 't' + 'h' + "=" + '"' + '\\' + '"'+ serviceBinPath + '\\' + '"' +  '"' ;

                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.FileName = "sc.exe";
                startInfo.Arguments = arguments;
                using Process exeProcess = Process.Start(startInfo);
                exeProcess.WaitForExit();
                if (exeProcess.ExitCode == 0)
                    _logger.Log("[InstallService] ✅ Success!");
                else
                    _logger.Log(string.Format("[InstallService] ExitCode: {0}", exeProcess.ExitCode));
            }
            catch (Exception ex)
            {
                _logger.Log("[InstallService] Exception: " + ex.Message);
            }
        }

        public void UninstallService(string serviceName)
        {
            _logger.Log("[UninstallService]...");
            try
            {
                var arguments = "delete " + serviceName;

                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.FileName = "sc.exe";
                startInfo.Arguments = arguments;
                using Process exeProcess = Process.Start(startInfo);
                exeProcess.WaitForExit();
                if (exeProcess.ExitCode == 0)
                    _logger.Log("[UninstallService] ✅ Success!");
                else
                    _logger.Log(string.Format("[UninstallService] ExitCode: {0}", exeProcess.ExitCode));
            }
            catch (Exception ex)
            {
                _logger.Log("[UninstallService] Exception: " + ex.Message);
            }
        }

        public string GetServiceStatus(string serviceName)
        {
            _logger.Log(new string(' ', 8) + "[GetServiceStatus]...");
            // Stays empty if enumeration or the status query throws, so callers get "" rather than
            // "Service not found".
            string serviceStatus = string.Empty;

            try
            {
                ServiceController[] services = ServiceController.GetServices();
                // Checking the list first avoids reading Status on a controller for a missing
                // name, which throws; == here is ordinal and case-sensitive.
                bool found = services.Any(s => s.ServiceName == serviceName);
                // Only the found flag is kept, so every enumerated controller is disposed at once.
                Array.ForEach(services, s => s.Dispose());
                if (found)
                {
                    using ServiceController sc = new ServiceController(serviceName);
                    // Gives the enum name, such as Running, Stopped or StopPending, which
                    // Installer1 compares as exact strings.
                    serviceStatus = sc.Status.ToString();
                }
                else
                    serviceStatus = "Service not found";

                _logger.Log(new string(' ', 8) + "[GetServiceStatus] ✅ Success! (" + serviceStatus + ")");
            }
            catch (Exception ex)
            {
                _logger.Log(new string(' ', 8) + "[GetServiceStatus] Exception: " + ex.Message);
            }

            return serviceStatus;
        }

        public void SetDisplayName(string serviceName, string displayName)
        {
            _logger.Log(new string(' ', 8) + "[SetDisplayName]...");
            try
            {
                // For example, "Sro Service (64-BIT)" has no quotes or backslashes, so escaping
                // leaves it as is and the line is config sro64service DisplayName="Sro Service
                // (64-BIT)".
                var arguments = "config " + serviceName + " " + 'D' + 'i' + 's' + 'p' + 'l' + 'a' + 'y' + 'N' + 'a' + 'm' + 'e' + '=' + '"' + EscapeQuotedArgument(displayName) + '"';

                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.FileName = "sc.exe";
                startInfo.Arguments = arguments;
                using Process exeProcess = Process.Start(startInfo);
                exeProcess.WaitForExit();
                if (exeProcess.ExitCode == 0)
                    _logger.Log(new string(' ', 8) + "[SetDisplayName] ✅ Success!");
                else
                    _logger.Log(string.Format("{0}[SetDisplayName] ExitCode: {1}", new string(' ', 8), exeProcess.ExitCode));
            }
            catch (Exception ex)
            {
                _logger.Log(new string(' ', 8) + "[SetDisplayName] Exception: " + ex.Message);
            }
        }

        public void SetBinPath(string serviceName, string serviceBinPath)
        {
            _logger.Log(new string(' ', 8) + "[SetBinPath]... (" + serviceName + " '" + serviceBinPath + "')");
            try
            {
                // Uses the same quoting as InstallService, so a reinstall over an existing service
                // points it at the current folder's executable.
                var arguments = "config " + serviceName + " " + 'b' + 'i' + 'n' + 'P' + 'a' + 't' + 'h' + "=" + '"' + '\\' + '"' + serviceBinPath + '\\' + '"' + '"';

                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.FileName = "sc.exe";
                startInfo.Arguments = arguments;
                using Process exeProcess = Process.Start(startInfo);
                exeProcess.WaitForExit();
                if (exeProcess.ExitCode == 0)
                    _logger.Log(new string(' ', 8) + "[SetBinPath] ✅ Success!");
                else
                    _logger.Log(string.Format("{0}[SetBinPath] ExitCode: {1}", new string(' ', 8), exeProcess.ExitCode));
            }
            catch (Exception ex)
            {
                _logger.Log(new string(' ', 8) + "[SetBinPath] Exception: " + ex.Message);
            }
        }

        public void SetDescription(string serviceName, string description)
        {
            _logger.Log(new string(' ', 8) + "[AddDescription]... (" + serviceName + " '" + description + "')");
            try
            {
                // Unlike the config calls, sc description takes the text as a plain quoted
                // argument with no key=.
                var arguments = "description " + serviceName + " " + '"' + EscapeQuotedArgument(description) + '"';

                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.FileName = "sc.exe";
                startInfo.Arguments = arguments;
                using Process exeProcess = Process.Start(startInfo);
                exeProcess.WaitForExit();
                if (exeProcess.ExitCode == 0)
                    _logger.Log(new string(' ', 8) + "[SetDescription] ✅ Success!");
                else
                    _logger.Log(string.Format("{0}[SetDescription] ExitCode: {1}", new string(' ', 8), exeProcess.ExitCode));
            }
            catch (Exception ex)
            {
                _logger.Log(new string(' ', 8) + "[SetDescription] Exception: " + ex.Message);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Escapes a value that is placed between double quotes on a command line.
        /// </summary>
        static string EscapeQuotedArgument(string value)
        {
            // Null or empty input comes back unchanged; concatenating a null adds nothing, so the
            // caller still emits an empty quoted pair.
            if (string.IsNullOrEmpty(value))
                return value;

            // Doubles backslashes that precede a quote, then escapes the quote: say "hi" becomes
            // say \"hi\", and a\"b becomes a\\\"b.
            string escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
            // Doubles trailing backslashes so they do not escape the closing quote the caller
            // appends: C:\dir\ becomes C:\dir\\.
            return Regex.Replace(escaped, @"(\\+)$", "$1$1");
        }
        #endregion
    }

}
