using Infragistics.Documents.Core;
using Infragistics.Documents.Core.CompoundFile;
using Infragistics.Documents.Excel.FileFormat.BIFF8;
using Infragistics.Documents.Excel.Serialization.Excel97.BIFF8;
using Infragistics.Documents.Excel.Serialization.OOXML.Excel2007;
using Infragistics.Documents.Core.Serialization;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Core.Packaging;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Excel.PartManagers;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelPivotCacheDefinitionPartManager : PivotCacheDefinitionPartManager
	{
		#region Constructor and Singleton Instance

		private ObjectModelPivotCacheDefinitionPartManager()
		{
		}

		/// <summary>
		/// A static instance of <see cref="ObjectModelPivotCacheDefinitionPartManager"/>.
		/// </summary>
		public static readonly ObjectModelPivotCacheDefinitionPartManager Instance = new ObjectModelPivotCacheDefinitionPartManager();

		#endregion // Constructor and Singleton Instance

		#region Base Class Overrides

		#region Load

		/// <summary>
		/// Used to load the contents of the part. The callee should either override this method in a derived
		/// class or register callbacks for the individual elements and then call <see cref="XmlPartManagerBase.LoadXmlPart"/>.
		/// </summary>
		public override WorkItem<object> Load()
		{
			object loadedData = RoundTripControlData.Load(this.ExcelDocumentManager, this.PartStream, this.ContentType);
			return WorkItem.FromResult<object>(loadedData);
		}

		#endregion // Load

		#region Save

		/// <summary>
		/// Used to save the contents of the part.
		/// </summary>
		/// <param name="context">
		/// The context object to be used when saving the part. This can be the same object as the current value of 
		/// <see cref="PartManagerBase.LoadedData"/>, however it can also be a user defined object that provides the required
		/// context.
		/// </param>
		/// <returns>
		/// A <see cref="WorkItem"/> which, when disposed, signals that the save operation has completed.
		/// </returns>
		public override WorkItem Save(object context)
		{
			RoundTripControlData pivotCacheDefinitionData = context as RoundTripControlData;
			if (pivotCacheDefinitionData == null)
				return null;

			return pivotCacheDefinitionData.Save(this.ExcelDocumentManager, this.PartStream, false);
		}

		#endregion // Save

		#endregion // Base Class Overrides

		#region Methods
		#region Private/Internal
		#region ExcelDocumentManager Property

		public ObjectModelExcelDocumentManager ExcelDocumentManager
		{
			get { return GetExcelDocumentManager(this); }
		}

		#endregion // ExcelDocumentManager Property

		#region GetExcelDocumentManager Method

		private static ObjectModelExcelDocumentManager GetExcelDocumentManager(PartManagerBase partManager)
		{
			return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
		}

		#endregion // GetExcelDocumentManager Method

		#endregion // Private/Internal
		#endregion // Methods
	}
}
