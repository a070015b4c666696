// Stand-in for the Windows sc.exe tool: keeps services in the stand-in service list (../ServiceProcess/ServiceList.cs)
// instead of the Service Control Manager. Understands create, config (binPath=, DisplayName=, obj=, password=),
// description, start, stop, delete and query; "key=value" and "key= value" alike. It runs no service program
// and stores no password. Exit code 0 on success, 1 on failure (the message names the Windows error number).
namespace ScStandIn
{
    using System;
    using System.Collections.Generic;
    using System.ServiceProcess;

    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: sc create|config|description|start|stop|delete|query <name> [key= value ...]");
                return 87;
            }
            string command = args[0].ToLowerInvariant(), name = args[1];
            List<string[]> services = ServiceList.Read();
            string[] service = ServiceList.Find(services, name);

            if (command == "create")
            {
                if (service != null)
                    return Fail(1073, "CreateService", "The specified service already exists.");
                service = new string[ServiceList.Count];
                service[ServiceList.Name] = name;
                service[ServiceList.Status] = ServiceControllerStatus.Stopped.ToString();
                service[ServiceList.DisplayName] = name;
                services.Add(service);
            }
            else if (service == null)
                return Fail(1060, command, "The specified service does not exist as an installed service.");

            switch (command)
            {
                case "create":
                case "config":
                    for (int i = 2; i < args.Length; i++)
                    {
                        int eq = args[i].IndexOf('=');
                        if (eq <= 0)
                            return Fail(87, command, "Invalid option: " + args[i]);
                        string key = args[i].Substring(0, eq).ToLowerInvariant();
                        string value = args[i].Substring(eq + 1);
                        if (value.Length == 0 && i + 1 < args.Length)
                            value = args[++i];
                        // Other keys, such as password or start, are accepted and dropped, whereas
                        // the real sc.exe applies them to the service.
                        if (key == "binpath")
                            service[ServiceList.BinPath] = value;
                        else if (key == "displayname")
                            service[ServiceList.DisplayName] = value;
                        else if (key == "obj")
                            service[ServiceList.Obj] = value;
                    }
                    break;
                case "description":
                    service[ServiceList.Description] = string.Join(" ", args, 2, args.Length - 2);
                    break;
                case "start":
                case "stop":
                    var status = command == "start" ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
                    if (service[ServiceList.Status] == status.ToString())
                        return Fail(command == "start" ? 1056 : 1062, command, "The service is already " + status + ".");
                    // The status changes at once, whereas the real sc.exe reports START_PENDING or
                    // STOP_PENDING while the service program acts.
                    service[ServiceList.Status] = status.ToString();
                    break;
                case "delete":
                    services.Remove(service);
                    break;
                case "query":
                    // This prints the stored fields one per line, not the SERVICE_NAME, TYPE and
                    // STATE report of the real sc.exe.
                    Console.WriteLine(string.Join(Environment.NewLine, service));
                    return 0;
                default:
                    return Fail(87, command, "Unknown command.");
            }
            ServiceList.Write(services);
            Console.WriteLine("[SC] " + command + " " + name + " SUCCESS");
            return 0;
        }

        static int Fail(int code, string command, string message)
        {
            Console.Error.WriteLine("[SC] " + command + " FAILED " + code + ": " + message);
            return 1;
        }
    }
}
