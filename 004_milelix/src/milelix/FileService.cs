/*
 * Deletes one file and logs only its name. Any exception from File.Delete is logged as its message
 * and swallowed, so callers never see a failure.
 */
namespace milelix
{
    using System;
    using System.IO;

    public class FileService
    {
        private ILogger _logger;

        private static string _loggerSource = "Installer1.cs/FileService";

        public FileService(ILogger logger)
        {
            _logger = logger;
        }

        public void DeleteFile(string filePath)
        {
            _logger.Log(_loggerSource, $"DeleteFile: {Path.GetFileName(filePath)}");

            try
            {
                // File.Delete does not throw when the file is absent, so a missing file passes
                // quietly.
                File.Delete(filePath);
            }
            catch (Exception e)
            {
                _logger.Log(_loggerSource, e.Message);
            }
        }
    }
}
