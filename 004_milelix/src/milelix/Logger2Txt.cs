/*
 * Appends timestamped, source-tagged lines to a text file, creating the file's folder first, in
 * the form "<time>: [<source>] <message>".
 */
using System;
using System.IO;

namespace milelix
{
    public class Logger2Txt : ILogger
    {
        private string _source;
        private string _filename;

        public Logger2Txt(string filename)
        {
            _filename = filename;
        }

        public void Log(string message)
        {
            // All exceptions are discarded, so logging never fails the caller and a failed write
            // is simply lost.
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_filename));
                File.AppendAllText(_filename, $"{ DateTime.Now }: [{_source}] { message }{ Environment.NewLine }");
            }
            catch (Exception)
            {
            }
        }

        public void Log(string source, string message)
        {
            // Kept for later one-argument calls, which reuse the last source.
            _source = source;

            Log(message);
        }
    }
}
