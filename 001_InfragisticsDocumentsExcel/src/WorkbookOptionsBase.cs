namespace Infragistics.Documents.Excel
{
	using Infragistics.Documents.Core.Serialization;
	using Infragistics.Documents.Core.Packaging;

	/// <summary>
	/// An instance of this class defines objects and/or settings required to process
	/// a workbooks's OpenXML package.
	/// </summary>
	public abstract class WorkbookOptionsBase
	{
		#region Members

		private IPackageFactory _packageFactory;
		private IPackageFactory _packageFactoryResolved;

		#endregion // Members

		#region Constructor 

		internal WorkbookOptionsBase(IPackageFactory packageFactory)
		{
			this.PackageFactory = packageFactory;
		}

		#endregion // Constructor 

		#region Properties

		#region Public Properties

		/// <summary>
		/// Gets or sets the <see cref="IPackageFactory"/> that will be used to load or save workbooks.
		/// </summary>
		public IPackageFactory PackageFactory
		{
			get { return _packageFactory; }
			set
			{
				if (_packageFactory == value)
					return;

				_packageFactory = value;
				_packageFactoryResolved = null;
			}
		}

		#endregion // Public Properties

		#region Internal Properties

		internal IPackageFactory PackageFactoryResolved
		{
			get
			{
				if (_packageFactoryResolved == null)
					_packageFactoryResolved = this.PackageFactory ?? new PackageFactory();

				return _packageFactoryResolved;
			}
		}

		#endregion // Internal Properties

		#endregion // Properties
    }
}
