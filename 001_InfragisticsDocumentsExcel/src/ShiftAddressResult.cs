/*
 * Carries the outcome of shifting a cell address: whether it moved and, if it was removed, the
 * reason. Two shared instances cover the not-deleted cases, and the public constructor covers
 * deletions.
 */
namespace Infragistics.Documents.Excel
{
    internal class ShiftAddressResult
    {
        private CellShiftDeleteReason _deleteReason;
        private bool _didShift;

        public static readonly ShiftAddressResult NoShiftResult = new ShiftAddressResult(false);
        public static readonly ShiftAddressResult DidShiftResult = new ShiftAddressResult(true);

        /// <summary>
        /// Private, so only the two static instances use this shortcut, which fixes the reason to
        /// NotDeleted.
        /// </summary>
        private ShiftAddressResult(bool didShift): this(didShift, CellShiftDeleteReason.NotDeleted)
        {
        }

        public ShiftAddressResult(bool didShift, CellShiftDeleteReason deleteReason)
        {
            _didShift = didShift;
            _deleteReason = deleteReason;
        }

        public CellShiftDeleteReason DeleteReason
        {
            get
            {
                return _deleteReason;
            }
        }

        public bool DidShift
        {
            get
            {
                return _didShift;
            }
        }

        public bool IsDeleted
        {
            get
            {
                // Any reason other than NotDeleted counts as deleted, whatever DidShift says.
                return _deleteReason != CellShiftDeleteReason.NotDeleted;
            }
        }
    }
}
