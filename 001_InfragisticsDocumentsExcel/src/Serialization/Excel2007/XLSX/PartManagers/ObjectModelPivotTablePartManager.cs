using System;
using System.Collections.Generic;
using System.Linq;

using Infragistics.Documents.Core;
using Infragistics.Documents.Core.Packaging;
using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers;
using Infragistics.Documents.Excel.Serialization.Excel97.BIFF8;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Core.Packaging;
using Infragistics.Documents.OfficeOpenXml.Core;
using NamespaceDefinitions = Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelPivotTablePartManager : PivotTablePartManager
	{
		#region Constructor and Singleton Instance

		private ObjectModelPivotTablePartManager()
		{
		}

		/// <summary>
		/// A static instance of <see cref="ObjectModelPivotTablePartManager"/>.
		/// </summary>
		public static readonly ObjectModelPivotTablePartManager Instance = new ObjectModelPivotTablePartManager();

		#endregion // Constructor and Singleton Instance

		#region Base Class Overrides

		#region GetUnknownElementAction

		/// <summary>
		/// Called to query the action to be performed when encountering an unknown element.
		/// </summary>
		/// <param name="strictElementName">The strict name of the encountered unknown element.</param>
		/// <returns>An <see cref="UnknownElementAction"/> value describing the action to perform.</returns>
		public override UnknownElementAction GetUnknownElementAction(string strictElementName)
		{
			return UnknownElementAction.RoundTrip;
		}

		#endregion // GetUnknownElementAction

		#region OnUnknownStructureLoaded

		/// <summary>
		/// Called when the <see cref="UnknownStructure"/> for this part is loaded.
		/// </summary>
		/// <param name="unknownStructure"></param>
		public override void OnUnknownStructureLoaded(UnknownStructure unknownStructure)
		{
			this.LoadedData = unknownStructure;

			this.GatherDxfs(unknownStructure);

			Worksheet worksheet = this.GetOwningWorksheet();
			if (worksheet == null)
				return;

			PivotTableInfo pivotTableInfo = new PivotTableInfo(unknownStructure, this.GetAssociatedPivotCacheDefinition());
			worksheet.AddPivotTable(pivotTableInfo);
		}

		#endregion // OnUnknownStructureLoaded

		#region SaveCore

		/// <summary>
		/// Used to save the contents of the part. This will be invoked on a background thread.
		/// </summary>
		/// <param name="context">
		/// The context object to be used when saving the part. This can be the same object 
		/// as the current value of <see cref="PartManagerBase.LoadedData"/>,
		/// however it can also be a user defined object that provides the required context.
		/// </param>
		protected override WorkItem SaveCore(object context)
		{
			PivotTableInfo pivotTableInfo = context as PivotTableInfo;
			if (pivotTableInfo == null)
				return null;

			this.XmlWriteManager.WriteUnknownStructure(pivotTableInfo.PivotTableData);

            if (pivotTableInfo.PivotCacheDefinitionData != null)
            {
                Uri pivotCacheDefinitionUri = this.ExcelDocumentManager.GetPartUri(pivotTableInfo.PivotCacheDefinitionData);
                if (pivotCacheDefinitionUri != null)
                    this.ExcelDocumentManager.CreateInternalRelationship(pivotCacheDefinitionUri, ObjectModelPivotCacheDefinitionPartManager.Instance);
            }
			

			return null;
		}

		#endregion // SaveCore

		#region TryOverwriteRoundTripData

		/// <summary>
		/// For roundtripped data, this is called before data is written out. This gives
		/// the part manager for this structure an opportunity to fix the data before it
		/// is written back out.
		/// </summary>
		/// <param name="elementData"></param>
		/// <param name="ancestorStack"></param>
		/// <returns></returns>
		public override OverwriteRoundTripDataResult TryOverwriteRoundTripData(UnknownElementCache elementData, Stack<UnknownElementCache> ancestorStack)
		{
			QualifiedNameInfo elementName = elementData.ElementName;
			string strictName = elementName.GetStrictQualifiedName(this.ExcelDocumentManager);

			// We need to replace the dxf ids with new ones based on the dxfs we save out.
			switch (strictName)
			{
				case NamespaceDefinitions.SpreadsheetMLMain.FormatTag:
					WorksheetCellFormatData wsFormatData = elementData.RoundTripTag as WorksheetCellFormatData;
					if (wsFormatData != null)
					{
						uint newDxfId = this.ExcelDocumentManager.SaveManager.AddDxf(wsFormatData);

						for (int i = 0; i < elementData.Attributes.Count; i++)
						{
							AttributeValue attribute = elementData.Attributes[i];
							if (attribute.AttributeName.LocalName == "dxfId")
							{
								elementData.Attributes[i] = new AttributeValue(attribute.AttributeName, newDxfId.ToString());
								break;
							}
						}
					}
					break;
			}

			return default(OverwriteRoundTripDataResult);
		}

		#endregion //TryOverwriteRoundTripData

		#endregion // Base Class Overrides

		#region Methods
		#region Private/Internal

		#region ExcelDocumentManager Property

		public ObjectModelExcelDocumentManager ExcelDocumentManager
		{
			get { return GetExcelDocumentManager(this); }
		}

		#endregion // ExcelDocumentManager Property

		#region GetAssociatedPivotCacheDefinition

		private RoundTripControlData GetAssociatedPivotCacheDefinition()
		{
			OfficeDocumentManager documentManager = this.DocumentManager;
			string pivotCacheDefinitionRelationshipType = ObjectModelPivotCacheDefinitionPartManager.Instance.GetRelationshipType(documentManager.Conformance);

			IPackageRelationship pivotCacheDefinitionRelationship = documentManager.ActivePart.GetRelationships()
				.Where(r =>
					r.TargetMode == RelationshipTargetMode.Internal &&
					r.RelationshipType == pivotCacheDefinitionRelationshipType)
				.FirstOrDefault();

			if (pivotCacheDefinitionRelationship == null)
				return null;

			return documentManager.GetPartData(pivotCacheDefinitionRelationship) as RoundTripControlData;
		}

		#endregion // GetAssociatedPivotCacheDefinition

		#region GetOwningWorksheet

		private Worksheet GetOwningWorksheet()
		{
			ObjectModelExcelDocumentManager excelDocumentManager = this.ExcelDocumentManager;
			WorkbookLoadManagerExcel2007 loadManager = excelDocumentManager.LoadManager;

			if (excelDocumentManager.ParentPartStack.Count == 0)
				return null;

			string worksheetRelativePath = excelDocumentManager.ParentPartStack.Peek().Uri.ToString();
			return loadManager.GetWorksheet(worksheetRelativePath);
		}

		#endregion // GetOwningWorksheet

		#region GatherDxfs

		private void GatherDxfs(UnknownStructure unknownStructure)
		{
			ObjectModelExcelDocumentManager excelDocumentManager = this.ExcelDocumentManager;
			WorkbookLoadManagerExcel2007 loadManager = excelDocumentManager.LoadManager;

			QualifiedNameInfo rootElementName = unknownStructure.RootElement.ElementName;
			string strictRootName = rootElementName.GetStrictQualifiedName(excelDocumentManager);

			switch (strictRootName)
			{
				case NamespaceDefinitions.SpreadsheetMLMain.PivotTableDefinitionTag:
					UnknownElementCache formatsElement = unknownStructure.RootElement.GetChild(NamespaceDefinitions.SpreadsheetMLMain.FormatsTag, excelDocumentManager);
					if (formatsElement == null)
						break;

					WorksheetCellFormatData dxf;
					foreach (UnknownElementCache formatElement in formatsElement.GetChildren(NamespaceDefinitions.SpreadsheetMLMain.FormatTag, excelDocumentManager))
					{
						if (WorkbookLoadManagerExcel2007.TryGetDxf(formatElement, excelDocumentManager, out dxf))
							formatElement.RoundTripTag = dxf;
					}
					break;
			}
		}

		#endregion //GatherDxfs

		#endregion // Private/Internal
		#endregion // Methods
	}
}
