using System.Collections.Generic;
using System.Drawing;
using Infragistics.Documents.Core;
using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX;

namespace Infragistics.Documents.Excel.Serialization.Excel2007
{
	internal partial class WorkbookSaveManagerExcel2007
	{
		#region SaveAllImages

		/// <summary>
		/// Creates an image part for each image the pictures among the shapes (and in their groups) show, once for each
		/// image, with a relationship from the active part (the drawing part being written); records the relationship ids
		/// by image.
		/// </summary>
		public WorkItem SaveAllImages( WorksheetShapeCollection shapes, Dictionary<Image, string> relationshipIdsByImage )
		{
			return Async.For( 0, shapes.Count, 1, i =>
			{
				WorksheetShape shape = this.GetResolvedShape( shapes[ i ] );

				WorksheetShapeGroup group = shape as WorksheetShapeGroup;
				if ( group != null )
					return this.SaveAllImages( group.Shapes, relationshipIdsByImage );

				WorksheetImage picture = shape as WorksheetImage;
				if ( picture == null || picture.Image == null || relationshipIdsByImage.ContainsKey( picture.Image ) )
					return null;

				return this.DocumentManager.CreateImagePart( picture.Image, ( (IWorksheetImage)picture ).PreferredFormat )
					.Then( t => relationshipIdsByImage[ picture.Image ] = t.GetResult().Item2 );
			} );
		}

		#endregion //SaveAllImages

		#region DocumentManager

		/// <summary>
		/// The document manager writing the package, while the save manager saves.
		/// </summary>
		public ObjectModelExcelDocumentManager DocumentManager { get; set; }

		#endregion //DocumentManager
	}
}
