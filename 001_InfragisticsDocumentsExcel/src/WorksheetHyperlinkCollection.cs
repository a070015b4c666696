using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The <see cref="WorksheetHyperlinkCollection"/> class represents a collection of <see cref="WorksheetHyperlink"/>.
	/// </summary>
	/// <seealso cref="Worksheet.GetHyperlinks()"/>
	/// <seealso cref="WorksheetHyperlink"/>
	public sealed class WorksheetHyperlinkCollection : ICollection<WorksheetHyperlink>
	{
		private struct CollectionChangeContext : IChangeInfoContext
		{
			internal readonly int _index;
			internal readonly WorksheetHyperlinkCollection _collection;
			internal readonly WorksheetHyperlink _hyperlink;

			internal CollectionChangeContext(WorksheetHyperlinkCollection collection, WorksheetHyperlink hyperlink, int index)
			{
				_collection = collection;
				_hyperlink = hyperlink;
				_index = index;
			}
			#region IChangeInfoContext Members
			public Workbook Workbook
			{
				get { return _collection._worksheet.Workbook; }
			}

			public Worksheet Worksheet
			{
				get { return _collection._worksheet; }
			}
			public object Source
			{
				get { return _collection._worksheet; }
			} 
			#endregion
		}
		private const int AddID				= 0;
		private const int RemoveID			= 1;
		private const int NextID			= 2;
		private readonly List<WorksheetHyperlink> _hyperlinks;
		private readonly Worksheet _worksheet;

		#region static

        private static readonly ChangeInfo[] _ChangeInfos = CreateChangeInfos();

		private static ChangeInfo CreateChangeInfo<TValue>(string name, ExcelChangeAction changeType, Func<CollectionChangeContext, TValue> getter, Action<CollectionChangeContext, TValue> setter, Action<CollectionChangeContext, TValue> setterCore = null, bool isUndoable = true, bool isTransactional = true, WorksheetPermissions permissionsRequired = WorksheetPermissions.EditObjects | WorksheetPermissions.EditScenarios)
		{
			return new ChangeInfo<CollectionChangeContext, TValue>(name, changeType, getter, setter, setterCore, isUndoable, permissionsRequired, isTransactional);
		}

		private static ChangeInfo[] CreateChangeInfos()
		{
			ChangeInfo[] infos = new ChangeInfo[NextID];
			Utilities.PopulateArray(infos, AddID, CreateChangeInfo("Add", ExcelChangeAction.WhatIfHyperlinkAdd, (d) => d._hyperlink, (d, v) => UndoAdd(d, v)));
			Utilities.PopulateArray(infos, RemoveID, CreateChangeInfo("Remove", ExcelChangeAction.WhatIfHyperlinkRemove, (d) => d._hyperlink, (d, v) => UndoRemove(d, v)));
			return infos;
		}
		#endregion // static

		internal WorksheetHyperlinkCollection(Worksheet worksheet)
		{
			this._hyperlinks = new List<WorksheetHyperlink>();
			this._worksheet = worksheet;
		}

		internal void Insert(int index, WorksheetHyperlink hyperlink, bool isUndo)
		{
			if (index < 0 || Count < index)
				throw Utilities.CreateArgumentOutOfRangeException("index", index, Utilities.GetString("LE_ArgumentOutOfRangeException_CollectionIndex"));

			if (hyperlink == null)
				throw new ArgumentNullException("hyperlink");

			if (hyperlink.Worksheet != null)
				throw new ArgumentException(Utilities.GetString("LE_ArgumentException_HyperlinkAlreadyOwned"), "hyperlink");

			WorksheetCell cell = hyperlink.SourceCell;
			if (cell != null && cell.Worksheet != this._worksheet)
				throw new ArgumentException(Utilities.GetString("LE_ArgumentException_HyperlinkAlreadyOwned"), "hyperlink");

			WorksheetRegion region = hyperlink.SourceRegion;
			if (region != null && region.Worksheet != this._worksheet)
				throw new ArgumentException(Utilities.GetString("LE_ArgumentException_HyperlinkAlreadyOwned"), "hyperlink");

			ChangeInfo ci = _ChangeInfos[AddID];
			object scriptingContext = ci.OnBeforeChange(_worksheet.Workbook, _worksheet, ci.Name);

			CollectionChangeContext context = new CollectionChangeContext(this, hyperlink, index);
			hyperlink.SetWorksheet(_worksheet, true, !isUndo); // resolves a string source first: an address that does not parse throws before the link is listed
			this._hyperlinks.Insert(index, hyperlink);

			ci.OnChangeProcessed(context, default(WorksheetHyperlink), hyperlink);

			if (scriptingContext != null)
				ci.OnAfterChange(_worksheet.Workbook, scriptingContext);
		}

		internal void RemoveAtHelper(int index, bool removeHyperlinkStyle = true)
		{
			WorksheetHyperlink hyperlink = this._hyperlinks[index];

			ChangeInfo ci = _ChangeInfos[RemoveID];
			CollectionChangeContext context = new CollectionChangeContext(this, hyperlink, index);

			object scriptingContext = ci.OnBeforeChange(_worksheet.Workbook, _worksheet, ci.Name);

			this._hyperlinks.RemoveAt(index);
			hyperlink.SetWorksheet(null, removeHyperlinkStyle, true);

			ci.OnChangeProcessed(context, hyperlink, default(WorksheetHyperlink));

			if (scriptingContext != null)
				ci.OnAfterChange(_worksheet.Workbook, scriptingContext);
		}

		private object OnTransactionalChangeBegin(ExcelChangeAction changeType)
		{
			Workbook workbook = this._worksheet.Workbook;
			if (workbook == null || !workbook.HasOwner)
				return null;
			return workbook.OnTransactionalChangeBegin(this._worksheet, changeType);
		}

		private void OnTransactionalChangeEnd(object beginReturnValue)
		{
			if (beginReturnValue != null)
			{
				Workbook workbook = this._worksheet.Workbook;
				if (workbook != null)
					workbook.OnTransactionalChangeEnd(beginReturnValue);
			}
		}

		private static void UndoAdd(CollectionChangeContext context, WorksheetHyperlink hyperlink)
		{
			int index = context._collection._hyperlinks.IndexOf(context._hyperlink);
			if (index >= 0)
				context._collection.RemoveAt(index);
		}

		private static void UndoRemove(CollectionChangeContext context, WorksheetHyperlink hyperlink)
		{
			context._collection.Insert(context._index, context._hyperlink, true);
		}

		#region ICollection<WorksheetHyperlink> Members

		void ICollection<WorksheetHyperlink>.CopyTo(WorksheetHyperlink[] array, int arrayIndex)
		{
			this._hyperlinks.CopyTo(array, arrayIndex);
		}

		bool ICollection<WorksheetHyperlink>.IsReadOnly
		{
			get { return false; }
		}
		#endregion // ICollection<WorksheetHyperlink> Members

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		#endregion // IEnumerable Members

		#region Methods

		#region Public Methods

		#region Add

		/// <summary>
		/// Adds a <see cref="WorksheetHyperlink"/> to the collection.
		/// </summary>
		/// <param name="hyperlink">The hyperlink being added to the collection.</param>
		public void Add(WorksheetHyperlink hyperlink)
		{
			this.Insert(Count, hyperlink);
		}
		#endregion // Add

		#region Clear

		/// <summary>
		/// Removes all the hyperlinks from the collection.
		/// </summary>
		public void Clear()
		{
			object txnKey = this._hyperlinks.Count > 0
				? this.OnTransactionalChangeBegin(ExcelChangeAction.ClearHyperlinks)
				: null;
			
			for (int i = this._hyperlinks.Count - 1; i >= 0; i--)
				this.RemoveAtHelper(i);

			this.OnTransactionalChangeEnd(txnKey);
		}
		#endregion // Clear

		#region Contains

		/// <summary>
		/// Determines whether this collection contains the specified hyperlink.
		/// </summary>
		/// <param name="hyperlink">The hyperlink being checked for membership.</param>
		/// <returns><b>True</b> if <paramref name="hyperlink"/> is a member.</returns>
		public bool Contains(WorksheetHyperlink hyperlink) { return this._hyperlinks.Contains(hyperlink); }
		#endregion // Contains

		#region GetEnumerator

		/// <summary>
		/// Returns an enumerator for the collection.
		/// </summary>
		/// <returns>A collection enumerator.</returns>
		public IEnumerator<WorksheetHyperlink> GetEnumerator() { return this._hyperlinks.GetEnumerator(); }
		#endregion // GetEnumerator

		#region Insert

		/// <summary>
		/// Insert a <see cref="WorksheetHyperlink"/> at the zero-based <paramref name="index"/> in the collection.
		/// </summary>
		/// <param name="index">The zero based index to insert hyperlink.</param>
		/// <param name="hyperlink">A hyperlink to insert into collection.</param>
		public void Insert(int index, WorksheetHyperlink hyperlink)
		{
			this.Insert(index, hyperlink, false);
		}
		#endregion // Insert

		#region Remove

		/// <summary>
		/// Removes the specified hyperlink from the collection.
		/// </summary>
		/// <param name="hyperlink">The hyperlink to remove.</param>
		/// <returns><b>True</b> if the hyperlink was removed.</returns>
		public bool Remove(WorksheetHyperlink hyperlink)
		{
			int index = this._hyperlinks.IndexOf(hyperlink);
			if (index < 0)
				return false;

			this.RemoveAtHelper(index);

			return true;
		}
		#endregion // Remove

		#region RemoveAt

		/// <summary>
		/// Removes the hyperlink at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the hyperlink to remove.</param>
		public void RemoveAt(int index)
		{
			if (index < 0 || Count <= index)
				throw Utilities.CreateArgumentOutOfRangeException("index", index, Utilities.GetString("LE_ArgumentOutOfRangeException_CollectionIndex"));

			this.RemoveAtHelper(index);
		}
		#endregion // RemoveAt

		#endregion // Public Methods

		#endregion // Methods

		#region Properties

		#region Public Properties

		#region Count
		/// <summary>
		/// Gets the number of hyperlinks in the collection.
		/// </summary>
		public int Count { get { return this._hyperlinks.Count; } }
		#endregion // Count

		#region Indexer [ int ]

		/// <summary>
		/// Gets the <see cref="WorksheetHyperlink"/> at the specified index.
		/// </summary>
		/// <param name="index">A zero-based index.</param>
		/// <returns>A hyperlink.</returns>
		public WorksheetHyperlink this[int index]
		{
			get
			{
				if (index < 0 || Count <= index)
					throw Utilities.CreateArgumentOutOfRangeException("index", index, Utilities.GetString("LE_ArgumentOutOfRangeException_CollectionIndex"));

				return this._hyperlinks[index];
			}
		}
		#endregion // Indexer [ int ]

		#endregion // Public Properties

		#endregion // Properties
	}
}
