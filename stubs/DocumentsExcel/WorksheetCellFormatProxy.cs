// Stand-in for the cell format proxy of the cell format system: the proxy keeps its element, collection and owner; setting a
// value records no undo step, checks no protection and shares no equal formats (BeforeSet/AfterSet only hand the collection on).
using Infragistics.Shared;

namespace Infragistics.Documents.Excel
{
	internal abstract class WorksheetCellFormatProxy
	{
		protected WorksheetCellFormatData element;
		private readonly GenericCachedCollectionEx<WorksheetCellFormatData> _collection;
		private readonly IWorksheetCellFormatProxyOwner _owner;

		protected WorksheetCellFormatProxy(GenericCachedCollectionEx<WorksheetCellFormatData> collection, IWorksheetCellFormatProxyOwner owner)
			: this(collection != null ? collection.DefaultElement : null, collection, owner) { }

		protected WorksheetCellFormatProxy(WorksheetCellFormatData element, GenericCachedCollectionEx<WorksheetCellFormatData> collection, IWorksheetCellFormatProxyOwner owner)
		{
			this.element = element;
			_collection = collection;
			_owner = owner;
		}

		protected abstract ChangeInfo[] ChangeInfos { get; }
		protected internal abstract ExcelChangeAction ChangeType { get; }
		protected internal abstract Worksheet Worksheet { get; }

		public virtual WorksheetCellFormatData Element { get { return this.element; } }
		public IWorksheetCellFormatProxyOwner Owner { get { return _owner; } }
		public bool IsEmpty { get { return this.element == null; } }

		// Takes the given format as the proxy's element (no copy into a shared format).
		public void SetFormatting(WorksheetCellFormatData source) { this.element = source; }

		public virtual void AfterSet(GenericCachedCollection<WorksheetCellFormatData> collection) { }

		public virtual GenericCachedCollection<WorksheetCellFormatData> BeforeSet(bool willModifyElement)
		{
			return _collection;
		}

		protected static ChangeInfo[] CreateChangeInfos(ExcelChangeAction changeAction, WorksheetPermissions requiredPermissions)
		{
			return new ChangeInfo[0];
		}
	}
}
