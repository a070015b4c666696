/*
 * Single-method logging contract; the installer and every service class write through it.
 */
namespace milelix
{
    public interface ILogger
    {
        void Log(string message);
    }
}
