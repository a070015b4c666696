using System;
using System.Diagnostics.CodeAnalysis;


namespace Infragistics.Imaging
{
    /// <summary>
    /// Specifies the raw format of an Image object.
    /// </summary>
    internal class ImageFormat
    {
        #region Macros
        /// <summary>
        /// Defines the Windows bitmap image format.
        /// </summary>
        public static readonly Guid BmpGuid = new Guid("B96B3CAA-0728-11D3-9D7B-0000F81EF32E"); //imgfBMP

        /// <summary>
        /// Defines the device independent bitmap image format.
        /// </summary>
        public static readonly Guid DibGuid = new Guid("824CA8E2-A984-4668-8A14-077225372B1C");

        /// <summary>
        /// Defines the windows enhanced meta file image format.
        /// </summary>
        public static readonly Guid EmfGuid = new Guid("B96B3CAC-0728-11D3-9D7B-0000F81EF32E"); //imgfEMF

        /// <summary>
        /// Defines the Graphic Interchange Format (GIF) image format.
        /// </summary>
        public static readonly Guid GifGuid = new Guid("1FE88D21-FE3D-4F4A-ABD3-8DBAD86C510A");

        /// <summary>
        /// Defines the Joint Photographic Experts Group (JPEG) image format.
        /// </summary>
        public static readonly Guid JpegGuid = new Guid("0C487171-1412-4D76-B20A-4AEA380FFAA7");

        /// <summary>
        /// Defines the Portable Network Graphics (PNG) image format.
        /// </summary>
        public static readonly Guid PngGuid = new Guid("7B369CF6-0507-4F15-ABE8-5768C70D1454");

        /// <summary>
        /// Defines the Tagged Image File Format (TIFF) image format.
        /// </summary>
        public static readonly Guid TiffGuid = new Guid("069B1E5E-A617-4498-AAEA-D71AF8933FD3");

        /// <summary>
        /// Defines the Windows meta file image format.
        /// </summary>
        public static readonly Guid WmfGuid = new Guid("B96B3CAD-0728-11D3-9D7B-0000F81EF32E");  //imgfWMF
        #endregion //Macros

        /// <summary>
        /// Initializes a new instance of the ImageFormat class with the specified GUID.
        /// </summary>
        /// <param name="formatGuid">
        /// <see cref="Guid"/> structure that represents the format identifier of the image format.
        /// </param>
        protected ImageFormat(Guid formatGuid)
        {
            this.Guid = formatGuid;
        }
        
        #region Data
        /// <summary>
        /// Gets the Guid for this <see cref="ImageFormat"/> object.
        /// </summary>
        public Guid Guid { get; private set; }
        #endregion //Data

        #region Type Support
        /// <summary>
        /// The Windows bitmap image format.
        /// </summary>
        public static readonly ImageFormat Bmp = new ImageFormat(BmpGuid);

        /// <summary>
        /// The device-independent bitmap image format.
        /// </summary>
        public static readonly ImageFormat Dib = new ImageFormat(DibGuid);

        /// <summary>
        /// The enhanced metafile image format.
        /// </summary>
        public static readonly ImageFormat Emf = new ImageFormat(EmfGuid);

        /// <summary>
        /// The Graphic Interchange Format (GIF) image format.
        /// </summary>
        public static readonly ImageFormat Gif = new ImageFormat(GifGuid);

        /// <summary>
        /// The Joint Photographic Experts Group (JPEG) image format. 
        /// </summary>
        public static readonly ImageFormat Jpeg = new ImageFormat(JpegGuid);

        /// <summary>
        /// The Portable Network Graphics (PNG) image format.
        /// </summary>
        public static readonly ImageFormat Png = new ImageFormat(PngGuid);

        /// <summary>
        /// The Tagged Image File Format (TIFF) image format.
        /// </summary>
        public static readonly ImageFormat Tiff = new ImageFormat(TiffGuid);

        /// <summary>
        /// The Windows metafile (WMF) image format.
        /// </summary>
        public static readonly ImageFormat Wmf = new ImageFormat(WmfGuid);
        #endregion //Type Support
    }
}
