using Infragistics.Documents.Core;

namespace Infragistics.Documents.Excel.Serialization.BIFF8
{
	/// <summary>
	/// The base of every BIFF8 record: it reads its payload from and writes it to the current record stream
	/// of a load or save manager.
	/// </summary>
	internal abstract class Biff8RecordBase
	{
		#region Properties

		/// <summary>
		/// Gets whether the record is loaded through <see cref="LoadAsync"/> instead of <see cref="Load"/>.
		/// </summary>
		public virtual bool IsAsyncLoadingSupported
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the record number.
		/// </summary>
		public abstract BIFF8RecordType Type { get; }

		#endregion //Properties

		#region Methods

		public abstract void Load( WorkbookLoadManagerExcel2003 loadManager );

		/// <summary>
		/// Loads the record; returns the pending work, or null when it is done.
		/// </summary>
		public virtual WorkItem LoadAsync( WorkbookLoadManagerExcel2003 loadManager )
		{
			this.Load( loadManager );
			return null;
		}

		public abstract void Save( WorkbookSaveManagerExcel2003 saveManager );

		#endregion //Methods
	}
}
