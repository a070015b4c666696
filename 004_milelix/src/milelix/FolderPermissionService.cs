/*
 * Adds allow or deny rules for a security identifier to a directory's ACL, and supplies the
 * well-known Everyone SID for that purpose. Failures are logged and never thrown.
 */
namespace milelix
{
    using System;
    using System.IO;
    using System.Security.AccessControl;
    using System.Security.Principal;

    public class FolderPermissionService
    {
        private ILogger _logger;

        private static string _loggerSource = "Installer1.cs";

        public FolderPermissionService(ILogger logger)
        {
            _logger = logger;
        }

        public SecurityIdentifier GetSidForEveryone()
        {
            _logger.Log(_loggerSource, "[GetSidForEveryone]...");

            // WorldSid is the Everyone group and needs no domain SID, so null is passed.
            var sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

            _logger.Log(_loggerSource, $"[GetSidForEveryone] Success! ({sid.ToString()})");

            return sid;
        }

        /// <summary>
        /// Reads the directory ACL, adds two rules with the same identity, rights and type, and
        /// writes the ACL back. Nothing changes on disk until SetAccessControl succeeds, and any
        /// exception, such as access denied or a missing path, is logged and swallowed.
        /// </summary>
        public void AddDirectoryPermission(string path, SecurityIdentifier securityIdentifier, FileSystemRights fileSystemRights, AccessControlType accessControlType)
        {
            _logger.Log(_loggerSource, $"[AddDirectoryPermission]...");

            try
            {
                var security = Directory.GetAccessControl(path);

                // ObjectInherit passes the rights to files in the folder, and the next rule's
                // ContainerInherit passes them to subfolders. With PropagationFlags.None, both
                // rules also apply to the folder itself.
                security.AddAccessRule(new FileSystemAccessRule(securityIdentifier,
                    fileSystemRights,
                    InheritanceFlags.ObjectInherit,
                    PropagationFlags.None,
                    accessControlType));

                security.AddAccessRule(new FileSystemAccessRule(securityIdentifier,
                    fileSystemRights,
                    InheritanceFlags.ContainerInherit,
                    PropagationFlags.None,
                    accessControlType));

                Directory.SetAccessControl(path, security);

                _logger.Log(_loggerSource, $"[AddDirectoryPermission] Success!");
            }
            catch (Exception e)
            {
                _logger.Log(_loggerSource, $"[AddDirectoryPermission] Exception: {e.Message}");
            }
        }
    }
}
