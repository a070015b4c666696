using System;

using Infragistics.Documents.Core;
using Infragistics.Documents.Core.CompoundFile;
using Infragistics.Documents.Excel.FileFormat.BIFF8;
using Infragistics.Documents.Excel.Serialization.Excel97.BIFF8;
using Infragistics.Documents.Excel.Serialization.OOXML.Excel2007;
using Infragistics.Documents.Core.Serialization;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Excel.PartManagers;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelPivotCacheRecordsPartManager : PivotCacheRecordsPartManager
	{
		#region Constructor and Singleton Instance

		private ObjectModelPivotCacheRecordsPartManager()
		{
		}

		/// <summary>
		/// A static instance of <see cref="ObjectModelPivotCacheRecordsPartManager"/>.
		/// </summary>
		public static readonly ObjectModelPivotCacheRecordsPartManager Instance = new ObjectModelPivotCacheRecordsPartManager();

		#endregion // Constructor and Singleton Instance

		#region Base Class Overrides

		#region Load

		/// <summary>
		/// Used to load the contents of the part. The callee should either override this method in a derived
		/// class or register callbacks for the individual elements and then call <see cref="XmlPartManagerBase.LoadXmlPart"/>.
		/// </summary>
		public override WorkItem<object> Load()
		{
			object loadedData = new BinaryData(Core.Utilities.StreamToArray(this.PartStream));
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
			BinaryData streamData = context as BinaryData;
			if (streamData == null)
				return null;
			
			this.PartStream.Write(streamData.Buffer, 0, streamData.Buffer.Length);
			return null;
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
