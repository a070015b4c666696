// Stand-in for the image parts of the Excel document manager: CreateImagePart creates no part and gives an empty reference.
using System;
using System.Drawing.Imaging;
using Infragistics.Documents.Core;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX
{
	internal partial class ObjectModelExcelDocumentManager
	{
		public WorkItem<Tuple<Uri, string>> CreateImagePart( ImageData image, ImageFormat preferredFormat, string preferredRelationshipId = null )
		{
			return WorkItem.FromResult( Tuple.Create( (Uri)null, (string)null ) );
		}

		public WorkItem<Tuple<Uri, string>> CreateImagePart( System.Drawing.Image image, ImageFormat preferredFormat, string preferredRelationshipId = null )
		{
			return WorkItem.FromResult( Tuple.Create( (Uri)null, (string)null ) );
		}
	}
}
