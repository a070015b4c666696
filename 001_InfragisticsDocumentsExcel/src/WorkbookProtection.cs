/*
 * Holds the workbook's structure and window edit permissions and ties them to a password holder
 * that calls back here when its protected state changes. Protect acts only while unprotected. It
 * records both permissions, then protects with the password, or unprotects when both are allowed.
 * When protection ends, both permissions go back to true before the workbook is notified.
 */
namespace Infragistics.Documents.Excel
{
    public class WorkbookProtection
    {
        private Workbook _workbook;

        internal readonly WorkbookPasswordInfo PasswordInfo;

        private bool _allowEditStructure = true;
        private bool _allowEditWindows = true;

        internal WorkbookProtection(Workbook workbook)
        {
            _workbook = workbook;
            PasswordInfo = new WorkbookPasswordInfo(this.OnIsProtectedChanged);
        }

        
        public bool AllowEditStructure
        {
            get
            {
                return _allowEditStructure;
            }
            internal set
            {
                _allowEditStructure = value;
            }
        }

        public bool AllowEditWindows
        {
            get
            {
                return _allowEditWindows;
            }
            internal set
            {
                _allowEditWindows = value;
            }
        }

        internal void Protect(object password, bool allowEditStructure = false, bool allowEditWindows = true)
        {
            if (!PasswordInfo.IsProtected)
            {
                this.AllowEditStructure = allowEditStructure;
                this.AllowEditWindows = allowEditWindows;

                // With both edits allowed there is nothing to lock, so Protect(pw, true, true)
                // leaves the workbook unprotected and ignores pw.
                if (this.AllowEditStructure && this.AllowEditWindows)
                {
                    PasswordInfo.Unprotect();
                }
                else
                {
                    PasswordInfo.Protect(password);
                }
            }
        }

        private void OnIsProtectedChanged()
        {
            // Restoring the defaults here keeps the permissions true whenever the workbook is not
            // protected.
            if (!PasswordInfo.IsProtected)
            {
                this.AllowEditStructure = true;
                this.AllowEditWindows = true;
            }
            _workbook.OnIsProtectedChanged();
        }
    }
}
