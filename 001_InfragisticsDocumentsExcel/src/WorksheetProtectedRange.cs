using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// A titled set of regions of a worksheet that stay editable while the worksheet is protected, unless
	/// the range has its own password.
	/// </summary>
	/// <seealso cref="WorksheetProtection.AllowedEditRanges"/>
	public class WorksheetProtectedRange
	{
		#region Member Variables

		private readonly string title;
		private readonly WorksheetProtectedRangeRegionCollection ranges;
		private string securityDescriptor;

		internal readonly WorkbookPasswordInfo PasswordInfo;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates a range with the specified title and no regions.
		/// </summary>
		/// <param name="title">The title of the range, unique (ignoring case) among the ranges of a worksheet.</param>
		public WorksheetProtectedRange( string title )
		{
			this.title = title;
			this.ranges = new WorksheetProtectedRangeRegionCollection( this );
			this.PasswordInfo = new WorkbookPasswordInfo( null );
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets a value indicating whether the range has its own password.
		/// </summary>
		public bool HasPassword
		{
			get { return this.PasswordInfo.HasPassword; }
		}

		/// <summary>
		/// Gets a value indicating whether the range is locked: its worksheet is protected and the range has
		/// its own password.
		/// </summary>
		public bool IsProtected { get; internal set; }

		/// <summary>
		/// Gets the regions of the range. Once the range belongs to a worksheet, only regions of that worksheet
		/// can be added.
		/// </summary>
		public ICollection<WorksheetRegion> Ranges
		{
			get { return this.ranges; }
		}

		/// <summary>
		/// Gets the title of the range.
		/// </summary>
		public string Title
		{
			get { return this.title; }
		}

		/// <summary>
		/// Gets the worksheet whose allowed edit ranges hold this range, or null.
		/// </summary>
		public Worksheet Worksheet { get; internal set; }

		#endregion //Properties

		#region Methods

		/// <summary>
		/// The security descriptor of the range in SDDL form, or null.
		/// </summary>
		internal string GetSecurityDescriptorAsSddlForm()
		{
			return this.securityDescriptor;
		}

		internal void InitializeSecurityDescriptor( string sddl )
		{
			this.securityDescriptor = sddl;
		}

		#endregion //Methods
	}
}
