namespace Infragistics.Documents.Excel
{
	using System;
	using System.Text;
	using System.Diagnostics.CodeAnalysis;
	using Infragistics.Documents.Core.Serialization;
	using Infragistics.Documents.Core.Packaging;

	/// <summary>
	/// An instance of this class defines objects and/or settings required to load
	/// a workbooks's OpenXML package.
	/// </summary>
	public class WorkbookLoadOptions : WorkbookOptionsBase
	{
		#region Members

		private string _openPassword;
		private System.Security.SecureString _openPasswordSecure;

		#endregion // Members

		#region Constructor

		/// <summary>
		/// Creates a new instance of the <see cref="WorkbookLoadOptions"/>
		/// </summary>
		/// <param name="packageFactory">
		/// An optional <see cref="IPackageFactory"/> that will be used to create packages when loading a workbook.
		/// </param>
		public WorkbookLoadOptions(Core.Packaging.IPackageFactory packageFactory = null)
			: base(packageFactory)
		{
			this.AutoResumeCalculations = true;
			this.IsDuplicateFormulaParsingOptimized = true;
		}

		/// <summary>
		/// Creates a new instance of the <see cref="WorkbookLoadOptions"/>
		/// </summary>
		/// <param name="openPassword">
		/// An unsecured string representing the current workbook open password. If encrypted content is encountered when loading a workbook
		/// that was encrypted using another type of encryption, the loader will throw a <see cref="System.ArgumentException"/> (if
		/// the encryption source type is not recognized) or a <see cref="System.NotSupportedException"/> (if Crytpography on 
		/// some targets may not be supported).
		/// </param>
		/// <param name="packageFactory">
		/// An <see cref="IPackageFactory"/> that may be provided that will be used to creates packages in case the primary zip package
		/// is wrapped by another zip package.
		/// </param>
		public WorkbookLoadOptions(string openPassword, Core.Packaging.IPackageFactory packageFactory = null)
			: this(packageFactory) // chained so that the documented defaults (both true) apply here too
		{
			this.OpenPassword = openPassword;
		}

		/// <summary>
		/// Creates a new instance of the <see cref="WorkbookLoadOptions"/>
		/// </summary>
		/// <param name="openPasswordSecure">
		/// A <see cref="System.Security.SecureString"/> representing the current workbook open password. If encrypted content is encountered when loading a workbook
		/// that was encrypted using another type of encryption, the loader will throw a <see cref="System.ArgumentException"/> (if
		/// the encryption source type is not recognized) or a <see cref="System.NotSupportedException"/> (if Crytpography on 
		/// some targets may not be supported).
		/// </param>
		/// <param name="packageFactory">
		/// An <see cref="IPackageFactory"/> that may be provided that will be used to creates packages in case the primary zip package
		/// is wrapped by another zip package.
		/// </param>
		/// <param name="verifyExcel2007Xml">Specifies whether or not the <see cref="Workbook"/> should be validated to conform to the Excel2007 (xlsx/xlsm) schemas.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Null is valid for this param")]
		public WorkbookLoadOptions(System.Security.SecureString openPasswordSecure, Core.Packaging.IPackageFactory packageFactory = null, bool verifyExcel2007Xml = true)
			: this(packageFactory) // chained so that the documented defaults (both true) apply here too
		{
			this.OpenPasswordSecure = openPasswordSecure;
		}

		#endregion // Constructor

		#region Internal Methods

		internal byte[] GetOpenPasswordUnicode()
		{
			if (this.HasOpenPassword)
				return Utilities.GetPasswordUnicode(this.OpenPassword, this.OpenPasswordSecure);

			// If no password was provided, a default password will be used (see ECMA-376 Part 2, Section 2.3.3)
			return Encoding.Unicode.GetBytes("VelvetSweatshop");
		}

		internal void SetOpenPasswordOnWorkbook(Workbook workbook)
		{
			if (this.OpenPassword != null)
			{
				workbook.SetOpenPassword(this.OpenPassword);
			}
			if (this.OpenPasswordSecure != null)
			{
				workbook.SetOpenPassword(this.OpenPasswordSecure);
			}
		}

		#endregion // Internal Methods

		#region Properties

		#region Internal Properties

		internal bool HasOpenPassword
		{
			get
			{
				return ((object)this._openPassword ?? this._openPasswordSecure) != null;
			}
		}

		#endregion // Internal Properties

		#region Public Properties

		/// <summary>
		/// Gets or sets the open password for the workbook being loaded.
		/// </summary>
		public string OpenPassword
		{
			get { return this._openPassword; }
			set
			{
				this._openPassword = value;
				this._openPasswordSecure = null;
			}
		}

		/// <summary>
		///  Gets or sets the open password for the workbook being loaded.
		/// </summary>
		public System.Security.SecureString OpenPasswordSecure
		{
			get { return this._openPasswordSecure; }
			set
			{
				this._openPassword = null;
				this._openPasswordSecure = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the workbook should temporarily automatically resume calculations during load to ensure
		/// all calculated values are up-to-date when loading a workbook with manual calculation mode
		/// </summary>
		/// <value>
		/// If this property is <c>true</c>, the <see cref="Workbook.CalculationMode"/> property of <see cref="Workbook"/>
		/// objects that have a default calculation mode of <see cref="WorkbookCalculationMode.Manual" /> will be temporarily set to
		/// <see cref="WorkbookCalculationMode.Automatic"/> so that cell formulas and other cell content that needs calculation will be
		/// updated, then the original workbook client will be set to whatever it was started as.
		/// </value>
		public bool AutoResumeCalculations
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets whether the parsing of duplicate formulas will be optimized (defaults to <c>true</c>).
		/// </summary>
		public bool IsDuplicateFormulaParsingOptimized
		{
			get;
			set;
		}
	    #endregion // Public Properties
		
        #endregion // Properties

	}
}
