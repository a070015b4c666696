using System;
using System.Drawing.Imaging;
using System.IO;
using Infragistics.Documents.Core;
using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX
{
	internal partial class ObjectModelExcelDocumentManager
	{
		#region CreateImagePart

		/// <summary>
		/// Creates an image part (/xl/media/imageN.ext) holding the image's bytes, with a relationship from the active part;
		/// gives the part's name and the relationship id. Bytes in a format no image part is written in are saved as PNG.
		/// </summary>
		public WorkItem<Tuple<Uri, string>> CreateImagePart( ImageData image, ImageFormat preferredFormat, string preferredRelationshipId = null )
		{
			ObjectModelImagePartManager partManager = ObjectModelImagePartManager.FromFormat( image.Format );
			if ( partManager == null )
				return this.CreateImagePart( Utilities.GetImageHolder( image ).Image, ImageFormat.Png, preferredRelationshipId );

			return this.CreatePart( partManager, image, preferredRelationshipId );
		}

		/// <summary>
		/// Creates an image part holding the image encoded in the preferred format, or in the image's own format when none
		/// is preferred; PNG when there is no encoder for it.
		/// </summary>
		public WorkItem<Tuple<Uri, string>> CreateImagePart( System.Drawing.Image image, ImageFormat preferredFormat, string preferredRelationshipId = null )
		{
			using ( MemoryStream stream = new MemoryStream() )
			{
				ImageFormat format = Utilities.SaveImage( image, preferredFormat ?? image.RawFormat, stream );
				stream.Position = 0;

				return this.CreateImagePart( new ImageData( ToImageDataFormat( format ), stream ), format, preferredRelationshipId );
			}
		}

		#endregion //CreateImagePart

		#region ToImageDataFormat

		private static Infragistics.Imaging.ImageFormat ToImageDataFormat( ImageFormat format )
		{
			if ( format.Equals( ImageFormat.Jpeg ) )
				return Infragistics.Imaging.ImageFormat.Jpeg;

			if ( format.Equals( ImageFormat.Gif ) )
				return Infragistics.Imaging.ImageFormat.Gif;

			if ( format.Equals( ImageFormat.Bmp ) )
				return Infragistics.Imaging.ImageFormat.Bmp;

			if ( format.Equals( ImageFormat.Tiff ) )
				return Infragistics.Imaging.ImageFormat.Tiff;

			return Infragistics.Imaging.ImageFormat.Png;
		}

		#endregion //ToImageDataFormat
	}
}
