/*
 * Builds WMI connection settings with impersonation and privileges enabled, then opens a scope on
 * a named machine and returns it already connected, so connection failures surface from
 * ConnectionScope.
 */
using System.Management;

namespace RPOC_Data_Manager.User_Control
{
    class ProcessConnection
    {
        public static ConnectionOptions ProcessConnectionOptions()
        {
            ConnectionOptions options = new ConnectionOptions();
            options.Impersonation = ImpersonationLevel.Impersonate;
            options.Authentication = AuthenticationLevel.Default;
            options.EnablePrivileges = true;
            return options;
        }

        public static ManagementScope ConnectionScope(string machineName, ConnectionOptions options, string path)
        {
            ManagementScope connectScope = new ManagementScope();
            // For example, "srv" and @"\root\cimv2" join to \\srv\root\cimv2, so path needs its
            // own leading backslash.
            connectScope.Path = new ManagementPath(@"\\" + machineName + path);
            connectScope.Options = options;
            connectScope.Connect();
            return connectScope;
        }
    }
}
