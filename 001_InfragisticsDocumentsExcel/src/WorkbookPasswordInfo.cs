using System;
using System.Security;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The protection state of a workbook, a worksheet or a protected range, with what its password can be
	/// checked against.
	/// </summary>
	internal sealed class WorkbookPasswordInfo
	{
		#region Member Variables

		private readonly Action onIsProtectedChanged;
		private bool isProtected;
		private ProtectionValidationInfo validationInfo;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// The callback runs after each change of <see cref="IsProtected"/>, never for a call that leaves it
		/// as it was.
		/// </summary>
		internal WorkbookPasswordInfo( Action onIsProtectedChanged )
		{
			this.onIsProtectedChanged = onIsProtectedChanged;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// True when a password (or what checks it) is known.
		/// </summary>
		internal bool HasPassword
		{
			get { return this.ValidationInfoResolved != null; }
		}

		internal bool IsProtected
		{
			get { return this.isProtected; }
		}

		/// <summary>
		/// Validation info read by a loader; it applies until protection is initialized or changed.
		/// </summary>
		internal ProtectionValidationInfo PendingValidationInfo { get; set; }

		private ProtectionValidationInfo ValidationInfoResolved
		{
			get { return this.validationInfo ?? this.PendingValidationInfo; }
		}

		#endregion //Properties

		#region Methods

		#region GetStrictPasswordValue

		/// <summary>
		/// The hash of the password with its algorithm, salt and spin count; all null without a hash.
		/// </summary>
		internal void GetStrictPasswordValue( out string algorithm, out byte[] hash, out byte[] salt, out uint? spinCount )
		{
			ProtectionValidationInfo info = this.ValidationInfoResolved;
			if ( info == null || info.Hash == null )
			{
				algorithm = null;
				hash = null;
				salt = null;
				spinCount = null;
				return;
			}

			algorithm = info.Algorithm;
			hash = info.Hash;
			salt = info.Salt;
			spinCount = info.SpinCount;
		}

		#endregion //GetStrictPasswordValue

		#region GetXorPasswordValue

		/// <summary>
		/// The legacy 16-bit password verifier: null without a password, 0 when only a hash of the password
		/// is known.
		/// </summary>
		internal ushort? GetXorPasswordValue()
		{
			ProtectionValidationInfo info = this.ValidationInfoResolved;
			if ( info == null )
				return null;

			return info.XorVerifier ?? 0;
		}

		#endregion //GetXorPasswordValue

		#region InitializeIsProtected

		/// <summary>
		/// Sets the state a loader read, taking the pending validation info as the password.
		/// </summary>
		internal void InitializeIsProtected( bool isProtected )
		{
			this.validationInfo = this.PendingValidationInfo;
			this.PendingValidationInfo = null;
			this.SetIsProtected( isProtected );
		}

		#endregion //InitializeIsProtected

		#region Protect

		/// <summary>
		/// Protects with the password (a string or a <see cref="SecureString"/>; null or empty for none).
		/// Does nothing when already protected.
		/// </summary>
		internal void Protect( object password )
		{
			if ( this.isProtected )
				return;

			byte[] passwordUnicode = Utilities.GetPasswordUnicode( password as string, password as SecureString );

			this.PendingValidationInfo = null;
			this.validationInfo = passwordUnicode != null && passwordUnicode.Length > 0
				? ProtectionValidationInfo.CreateFromPassword( passwordUnicode )
				: null;

			this.SetIsProtected( true );
		}

		#endregion //Protect

		#region Unprotect

		/// <summary>
		/// Removes the protection and the password. Does nothing when not protected.
		/// </summary>
		internal void Unprotect()
		{
			if ( this.isProtected == false )
				return;

			this.PendingValidationInfo = null;
			this.validationInfo = null;
			this.SetIsProtected( false );
		}

		#endregion //Unprotect

		#region SetIsProtected

		private void SetIsProtected( bool value )
		{
			if ( this.isProtected == value )
				return;

			this.isProtected = value;

			if ( this.onIsProtectedChanged != null )
				this.onIsProtectedChanged();
		}

		#endregion //SetIsProtected

		#endregion //Methods
	}
}
