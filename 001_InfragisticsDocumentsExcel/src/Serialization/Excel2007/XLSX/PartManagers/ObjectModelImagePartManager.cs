using System.Collections.Generic;
using Infragistics.Documents.Core;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Imaging;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	/// <summary>
	/// Loads and saves an image part (xl/media/imageN.ext) of one image format: its bytes as <see cref="ImageData"/>.
	/// </summary>
	internal sealed class ObjectModelImagePartManager : PartManagerBase
	{
		#region Member Variables

		private readonly string _contentType;
		private readonly string _extension;
		private readonly ImageFormat _format;

		#endregion // Member Variables

		#region Constructor

		private ObjectModelImagePartManager(ImageFormat format, string contentType, string extension)
		{
			_format = format;
			_contentType = contentType;
			_extension = extension;
		}

		#endregion // Constructor

		#region Base Class Overrides

		public override string ContentType
		{
			get { return _contentType; }
		}

		public override string GetPartName(OfficeApplication application)
		{
			return "/xl/media/image." + _extension;
		}

		public override string GetRelationshipType(ST_ConformanceClass conformance)
		{
			return OfficeDocumentRelationships.GetRelationshipType(conformance, "image");
		}

		public override bool IsNumbered
		{
			get { return true; }
		}

		// image1.png and image2.jpeg, not image1.png and image1.jpeg.
		public override bool NumberedPartsConsiderExtensionWhenDeterminingUniqueness
		{
			get { return false; }
		}

		protected override WorkItem<object> LoadCore()
		{
			return WorkItem.FromResult<object>(new ImageData(_format, this.PartStream));
		}

		/// <summary>
		/// Writes the bytes of the <see cref="ImageData"/> given as the context.
		/// </summary>
		protected override WorkItem SaveCore(object context)
		{
			ImageData image = (ImageData)context;
			this.PartStream.Write(image.Data, 0, image.Data.Length);
			return null;
		}

		#endregion // Base Class Overrides

		#region Methods

		/// <summary>
		/// The part manager of the image format, or null for a format an image part is not written in.
		/// </summary>
		public static ObjectModelImagePartManager FromFormat(ImageFormat format)
		{
			foreach (ObjectModelImagePartManager prototype in Prototypes)
			{
				if (prototype._format.Guid == format.Guid)
					return prototype;
			}

			return null;
		}

		#endregion // Methods

		#region Properties

		/// <summary>
		/// One part manager for each image format a package may hold.
		/// </summary>
		public static readonly IList<ObjectModelImagePartManager> Prototypes = new ObjectModelImagePartManager[]
		{
			new ObjectModelImagePartManager(ImageFormat.Png, "image/png", "png"),
			new ObjectModelImagePartManager(ImageFormat.Jpeg, "image/jpeg", "jpeg"),
			new ObjectModelImagePartManager(ImageFormat.Gif, "image/gif", "gif"),
			new ObjectModelImagePartManager(ImageFormat.Bmp, "image/bmp", "bmp"),
			new ObjectModelImagePartManager(ImageFormat.Tiff, "image/tiff", "tiff"),
			new ObjectModelImagePartManager(ImageFormat.Emf, "image/x-emf", "emf"),
			new ObjectModelImagePartManager(ImageFormat.Wmf, "image/x-wmf", "wmf"),
		};

		#endregion // Properties
	}
}
