/*
 * Grants file-system rights on a directory to a security identifier, with a helper that builds the
 * Everyone SID. Both methods log with an eight-space indent so their lines nest under the
 * caller's. AddDirectoryPermission reads the directory's ACL, adds rules, writes it back, and logs
 * instead of throwing on failure.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace milelix
{

    public class FolderPermissionService
    {
        #region Fields

        ILogger _logger;
        #endregion

        #region CTor

        public FolderPermissionService(ILogger logger)
        {
            _logger = logger;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the SID for the everyone returned.
        /// </summary>
        public SecurityIdentifier GetSidForEveryone()
        {
            _logger.Log(new string(' ', 8) + "[GetSidForEveryone]...");

            // WorldSid needs no domain SID, hence null; its string form, S-1-1-0, is logged.
            SecurityIdentifier securityIdentifier = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

            _logger.Log(string.Format("{0}[GetSidForEveryone] ✅ Success! ({1})", new string(' ', 8), securityIdentifier));

            return securityIdentifier;
        }

        /// <summary>
        /// Adds the directory permission for a given user group.
        /// </summary>
        public void AddDirectoryPermission(string path, SecurityIdentifier securityIdentifier, FileSystemRights fileSystemRights, AccessControlType accessControlType)
        {
            _logger.Log(new string(' ', 8) + "[AddDirectoryPermission]...");

            try
            {
                DirectorySecurity ds = Directory.GetAccessControl(path);
                // One rule inherits to files and the other to subfolders; PropagationFlags.None
                // also keeps both on the directory itself.
                ds.AddAccessRule(new FileSystemAccessRule(securityIdentifier, fileSystemRights, InheritanceFlags.ObjectInherit, PropagationFlags.None, accessControlType));
                ds.AddAccessRule(new FileSystemAccessRule(securityIdentifier, fileSystemRights, InheritanceFlags.ContainerInherit, PropagationFlags.None, accessControlType));
                // Nothing changes on disk until this call, so a failure here or in
                // GetAccessControl leaves the ACL as it was.
                Directory.SetAccessControl(path, ds);

                _logger.Log(new string(' ', 8) + "[AddDirectoryPermission] ✅ Success!");
            }

            catch (Exception ex)
            {
                _logger.Log(new string(' ', 8) + "[AddDirectoryPermission] Exception: " + ex.Message);
            }
        }
        #endregion
    }

}
