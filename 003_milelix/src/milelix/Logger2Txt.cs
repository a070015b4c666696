/*
 * Appends each message as one line, "timestamp: [source] message", to a text file, creating the
 * file's folder first when needed.
 */
using System;
using System.IO;

namespace milelix
{

    public class Logger2Txt : ILogger
    {
        #region Fields

        string _source;
        string _filename;
        #endregion

        #region CTor

        public Logger2Txt(string loggerSource, string filename)
        {
            _source = loggerSource;
            _filename = filename;
        }
        #endregion

        #region Methods

        public void Log(string message)
        {
            // Every failure, such as a locked or unwritable file, is swallowed, so logging never
            // breaks the caller and a lost line leaves no trace.
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_filename));

                File.AppendAllText(
                    _filename,
                    string.Format("{0}: [{1}] {2}{3}", DateTime.Now, _source, message, Environment.NewLine)
                );
            }
            catch (Exception)
            {

            }
        }
        #endregion

    }

}
