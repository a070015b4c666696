/*
 * One in-memory log entry as Logger2List stores it, with the timestamp already inside Message.
 */
namespace milelix
{
    public class Log
    {
        public string Source { get; set; }
        public string Message { get; set; }
        public bool IsSuccess { get; set; }
        public bool IsError { get; set; }

        public Log()
        {
        }
    }
}
