/*
 * Deletes a single file, logging its name first; any exception from File.Delete is logged and
 * swallowed, so the caller cannot tell failure from success.
 */
using System;
using System.IO;

namespace milelix
{
    public class FileService
    {
        #region Fields

        ILogger _logger;
        #endregion

        #region CTor

        public FileService(ILogger logger)
        {
            _logger = logger;
        }
        #endregion

        #region Methods

        public void DeleteFile(string filePath)
        {
            _logger.Log("DeleteFile: " + Path.GetFileName(filePath));

            try
            {
                File.Delete(filePath);
            }
            catch (Exception ex)
            {
                _logger.Log(ex.Message);
            }
        }
        #endregion
    }

}
