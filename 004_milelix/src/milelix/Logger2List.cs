/*
 * Collects entries in a BindingList, whose change events let bound controls show new entries as
 * they arrive.
 */
namespace milelix
{
    using System;
    using System.ComponentModel;

    public class Logger2List : ILogger
    {
        /// <summary>
        /// The source is kept between calls, so a one-argument Log reuses the last source given, or
        /// empty before any.
        /// </summary>
        private string _source = string.Empty;

        public BindingList<Log> Logs = new BindingList<Log>();

        public Logger2List()
        {
        }

        public void Log(string message)
        {
            Logs.Add(new Log()
            {
                Source = _source,
                Message = string.Format("{0}: {1}", DateTime.Now, message),
            });
        }

        public void Log(string source, string message)
        {
            _source = source;

            // A null message becomes empty here, and Log(message) adds the timestamp.
            Log(message ?? "");
        }
    }
}
