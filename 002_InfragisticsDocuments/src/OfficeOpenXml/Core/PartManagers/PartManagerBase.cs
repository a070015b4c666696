using System.Collections.Generic;
using System.IO;
using Infragistics.Documents.Core;
using Infragistics.Documents.Core.Packaging;

namespace Infragistics.Documents.OfficeOpenXml.Core.PartManagers
{
	/// <summary>
	/// Loads and saves one kind of package part. Registered instances are prototypes: each part is read or written by a
	/// clone made with <see cref="CloneForSerialization"/>.
	/// </summary>
	internal abstract partial class PartManagerBase
	{
		#region Member variables

		private OfficeDocumentManager _documentManager;
		private Stream _partStream;

		#endregion //Member variables

		#region Methods

		#region CloneForSerialization

		/// <summary>
		/// Returns a copy of this prototype which reads or writes the part stream for the document manager.
		/// </summary>
		public PartManagerBase CloneForSerialization(OfficeDocumentManager documentManager, Stream partStream)
		{
			var clone = (PartManagerBase)this.MemberwiseClone();
			clone._documentManager = documentManager;
			clone._partStream = partStream;
			clone.InitializeForSerialization();
			return clone;
		}

		#endregion //CloneForSerialization

		#region CreateTargetLoadPriorityDictionary

		/// <summary>
		/// Returns load priorities of the part managers of target parts (lower loads first), or null to keep the relationship order.
		/// </summary>
		public virtual Dictionary<PartManagerBase, int> CreateTargetLoadPriorityDictionary()
		{
			return null;
		}

		#endregion //CreateTargetLoadPriorityDictionary

		#region GetPartName

		/// <summary>
		/// Returns the path of the part in the package, before numbering.
		/// </summary>
		public abstract string GetPartName(OfficeApplication application);

		#endregion //GetPartName

		#region GetPreferredPartManager

		/// <summary>
		/// Returns the part manager to load a target part with, or null to choose it by relationship or content type.
		/// </summary>
		public virtual PartManagerBase GetPreferredPartManager(IPackagePart targetPart, IPackageRelationship relationship)
		{
			return null;
		}

		#endregion //GetPreferredPartManager

		#region GetRelationshipType

		/// <summary>
		/// Returns the type of relationships which lead to parts of this kind.
		/// </summary>
		public abstract string GetRelationshipType(ST_ConformanceClass conformance);

		#endregion //GetRelationshipType

		#region InitializeForSerialization

		/// <summary>
		/// Called on a clone before it reads or writes a part.
		/// </summary>
		protected virtual void InitializeForSerialization()
		{
		}

		#endregion //InitializeForSerialization

		#region Load

		/// <summary>
		/// Loads the part from <see cref="PartStream"/>; the result is the data stored for the part.
		/// </summary>
		public virtual WorkItem<object> Load()
		{
			return this.LoadCore();
		}

		protected virtual WorkItem<object> LoadCore()
		{
			return WorkItem.FromResult<object>(this.LoadedData);
		}

		#endregion //Load

		#region OnPartAndRelationshipsLoaded

		/// <summary>
		/// Called after the part and the parts it relates to have been loaded.
		/// </summary>
		public virtual void OnPartAndRelationshipsLoaded()
		{
		}

		#endregion //OnPartAndRelationshipsLoaded

		#region Save

		/// <summary>
		/// Saves the context to <see cref="PartStream"/>.
		/// </summary>
		public virtual WorkItem Save(object context)
		{
			return this.SaveCore(context);
		}

		protected virtual WorkItem SaveCore(object context)
		{
			return null;
		}

		#endregion //Save

		#region ShouldBeLoadedBeforeTarget

		/// <summary>
		/// Returns true if this part must be loaded before the target part, which is then loaded after it rather than before.
		/// </summary>
		public virtual bool ShouldBeLoadedBeforeTarget(PartManagerBase target)
		{
			return false;
		}

		#endregion //ShouldBeLoadedBeforeTarget

		#endregion //Methods

		#region Properties

		public abstract string ContentType { get; }

		public OfficeDocumentManager DocumentManager
		{
			get { return this._documentManager; }
		}

		/// <summary>
		/// True if the part name gets the smallest free number, as in "sheet1.xml".
		/// </summary>
		public virtual bool IsNumbered
		{
			get { return false; }
		}

		/// <summary>
		/// The data loaded from the part.
		/// </summary>
		public object LoadedData { get; set; }

		/// <summary>
		/// False if parts which differ only in their extension count as the same when numbering.
		/// </summary>
		public virtual bool NumberedPartsConsiderExtensionWhenDeterminingUniqueness
		{
			get { return true; }
		}

		public Stream PartStream
		{
			get { return this._partStream; }
		}

		#endregion //Properties
	}
}
