/*
 * Logging contract: a message can be logged with or without a source tag.
 */
namespace milelix
{
    public interface ILogger
    {
        void Log(string source, string message);
        void Log(string message);
    }
}
