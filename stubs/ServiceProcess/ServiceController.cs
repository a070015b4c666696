// Stand-in for System.ServiceProcess.ServiceController: answers from the stand-in service list (ServiceList.cs)
// instead of the Windows Service Control Manager. Only the members the callers use; it cannot start or stop anything.
namespace System.ServiceProcess
{
    using System.ComponentModel;
    using System.Linq;

    public class ServiceController : Component
    {
        public ServiceController(string name)
        {
            ServiceName = name;
        }

        public string ServiceName { get; }

        public ServiceControllerStatus Status
        {
            get
            {
                string[] service = ServiceList.Find(ServiceList.Read(), ServiceName);
                if (service == null)
                    throw new InvalidOperationException("Service " + ServiceName + " was not found on computer '.'.");
                return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), service[ServiceList.Status]);
            }
        }

        public static ServiceController[] GetServices()
        {
            return ServiceList.Read().Select(s => new ServiceController(s[ServiceList.Name])).ToArray();
        }
    }
}
