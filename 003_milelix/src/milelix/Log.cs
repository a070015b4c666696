/*
 * Data holder for a log entry: source, message and two flags, defaulting to null and false.
 */
namespace milelix
{

    public class Log
    {
        #region Properties

        public string Source { get; set; }
        public string Message { get; set; }

        public bool IsSuccess { get; set; }
        public bool IsError { get; set; }
        #endregion

        #region CTor
        public Log()
        {

        }
        #endregion
    }
}
