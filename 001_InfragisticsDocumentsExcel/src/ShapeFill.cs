#pragma warning disable 1591

namespace Infragistics.Documents.Excel
{
	using System;

	using Infragistics.Documents.Core;
	using Infragistics.Documents.Excel.Serialization;
	using Infragistics.Documents.Excel.Serialization.BIFF8.EscherRecords;
    using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX;
    using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers;
    using Infragistics.Documents.OfficeOpenXml.Core;

	/// <summary>
	/// Represents the fill options of a worksheet shape.
	/// </summary>
	/// <remarks>
	/// <para class="body">
    /// Do not inherit from <see cref="ShapeFill"/> directly. Only the types included
    /// in this library are supported.
    /// </para>
	/// </remarks>
    /// <seealso cref="WorksheetShape.Fill"/>
    /// <seealso cref="ShapeFillNoFill"/>
    /// <seealso cref="ShapeFillSolid"/>
    /// <seealso cref="ShapeFillImage"/>
	public abstract class ShapeFill
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ShapeFill"/> class.
		/// </summary>
        protected ShapeFill()
		{
		}

		/// <summary>
		/// Each concrete fill writes itself twice: into the binary drawing property table here, and
		/// as an XML fill element through ToIEG_FillProperties.
		/// </summary>
		internal abstract void PopulateDrawingProperties2003( WorksheetShape shape );
        internal abstract IEG_FillProperties ToIEG_FillProperties( ObjectModelExcelDocumentManager documentManager );
		
		/// <summary>
		/// Converts a System.Drawing.Color instance to a ShapeFill instance.
		/// </summary>
		/// <param name="solidColor">A System.Drawing.Color representation of the color.</param>
		public static ShapeFill FromColor( System.Drawing.Color solidColor )
		{
			// Both factories always create a new ShapeFillSolid; no instance is shared for a given
			// color.
			return new ShapeFillSolid( solidColor );
		}
      
        /// <summary>
        /// Converts a WorkbookColorInfo instance to a ShapeFill instance.
        /// </summary>
		/// <remarks>
		/// <p class="body">
		/// This call is valid only for compatibility with previous versions of WorkbookColorInfo where ShapeFillSolid had accepted
		/// WorkbookColors to have a ShapeFillSolid colored based on the workbook theme colour. All new code should use
		/// ShapeFillSolid(WorkbookColorInfo). See WorkbookColorInfo
		/// </p>
		/// <seealso cref="WorkbookColorInfo"/>
		/// </remarks>
        /// <param name="solidColorInfo">A WorkbookColorInfo representation of the color</param>
        public static ShapeFill FromColorInfo( WorkbookColorInfo solidColorInfo )
        {
            return new ShapeFillSolid( solidColorInfo );
        }
	}

    /// <summary>
    /// Represents the absence of a fill in a worksheet shape.
    /// </summary>
    /// <remarks>
    /// <para class="body">
    /// Do not inherit from <see cref="ShapeFillNoFill"/> directly. Only the types included
    /// in this library are supported.
    /// </para>
    /// </remarks>    
    /// <seealso cref="WorksheetShape.Fill"/>
    /// <seealso cref="ShapeFillNoFill"/>
    /// <seealso cref="ShapeFillSolid"/>
    /// <seealso cref="ShapeFillImage"/>
    internal sealed class ShapeFillNoFill : ShapeFill
    {
        /// <summary>
        /// The private constructor and the static Instance mean every no-fill shape shares one
        /// object.
        /// </summary>
        private ShapeFillNoFill()
		{
		}

        internal static readonly ShapeFillNoFill Instance = new ShapeFillNoFill();

        internal override void PopulateDrawingProperties2003( WorksheetShape shape )
        {
            // ShapeFillImage writes this same value. ShapeFillSolid writes 1048592, which is this
            // value plus 16.
            uint fillDefaultDrawStyle =
                1048576u;
            shape.DrawingProperties1.Add( new PropertyTableBase.PropertyValue( PropertyType.fNoFillHitTest, fillDefaultDrawStyle ) );
        }

        internal override IEG_FillProperties ToIEG_FillProperties( ObjectModelExcelDocumentManager documentManager )
        {
            return new CT_NoFillProperties();
        }
    }

    /// <summary>
	/// Represents the solid fill formatting of a worksheet shape.
	/// </summary>
    /// <seealso cref="WorksheetShape.Fill"/>
    /// <seealso cref="ShapeFillNoFill"/>
    /// <seealso cref="ShapeFillSolid"/>
    /// <seealso cref="ShapeFillImage"/>
	public class ShapeFillSolid : ShapeFill
	{
        readonly WorkbookColorInfo _colorInfo;
        
        /// <summary>
		/// Initializes a new instance of the <see cref="ShapeFillSolid"/> class.
		/// </summary>
        public ShapeFillSolid( )
		{
            // The default is the automatic color, not a fixed color value.
            _colorInfo = WorkbookColorInfo.Automatic;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeFillSolid"/> class.
        /// </summary>
        /// <param name="color">The solid color to fill the shape with</param>
        public ShapeFillSolid( System.Drawing.Color color ) :
            this( new WorkbookColorInfo( color, null, null, false, true ) )
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeFillSolid"/> class.
        /// </summary>
        /// <param name="colorInfo">
        /// The solid color to fill the shape with, including support specific to the document model.
        /// </param>
        public ShapeFillSolid( WorkbookColorInfo colorInfo )
        {
            _colorInfo = colorInfo;
        }

        internal override void PopulateDrawingProperties2003( WorksheetShape shape )
        {
            // Adds the fill color and opacity properties. Only the solid fill writes these; the
            // no-fill and image fills add only the fNoFillHitTest entry.
            shape.PopulateColorProperties( _colorInfo, PropertyType.FillStyleColor, PropertyType.FillStyleOpacity );

            uint fillDefaultDrawStyle =
                1048592u;
            shape.DrawingProperties1.Add( new PropertyTableBase.PropertyValue( PropertyType.fNoFillHitTest, fillDefaultDrawStyle ) );
        }

        internal override IEG_FillProperties ToIEG_FillProperties( ObjectModelExcelDocumentManager documentManager )
        {
            // Uses the same stored color info as the binary path, so both formats take the fill
            // from one source.
            return ObjectModelDrawingPartManager.CreateCT_SolidFillProperties( _colorInfo );
        }

        /// <summary>
        /// Gets or sets the shape's solid fill color.
        /// </summary>
		[Obsolete( "Color has been deprecated. Use ColorInfo instead. Additionally, ShapeFillSolid is now immutable, so setting the Color will cause an InvalidOperationException.", false )]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Drawing.Color Color
		{
			get
			{
				// Resolved from the stored color info on every get; nothing is cached.
				return _colorInfo.GetResolvedColorInternal( null, false, true ).ToNative();
			}
			set
			{
                // Always throws, because _colorInfo is readonly and the fill cannot be changed
                // after construction.
                throw new InvalidOperationException( Utilities.GetString("LE_InvalidOperationException_ShapeFillSolidIsImmutable" ) );
			}
        }
        
        /// <summary>
        /// Gets the shape's solid fill color.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// In general, when modifying worksheet shape colors unrelated to theming for the
        /// purpose of visual aesthetics the user should use <see cref="WorkbookColorInfo"/>
        /// that was created from an explicit system or light workbook theme color.
        /// This minimizes the risk that clients color shapes in a way that clashes with
        /// other headers, fonts, and hyperlinks throughout the application.
        /// </p>
        /// <p class="body">
        /// Generally, when creating workbooks for distribution to end-users in whole document
        /// scenarios, header colors should be set to
        /// <see cref="WorkbookThemeColorType.Accent1"/>,
        /// <see cref="WorkbookThemeColorType.Accent2"/>,
        /// <see cref="WorkbookThemeColorType.Accent3"/>,
        /// <see cref="WorkbookThemeColorType.Accent4"/>,
        /// <see cref="WorkbookThemeColorType.Accent5"/>, or
        /// <see cref="WorkbookThemeColorType.Accent6"/>.
        /// More than one header shouldn't be set to the same theme color index.
        /// Lighter headers like those noted in the aforementioned list should use
        /// <see cref="WorkbookThemeVariationType.Minus25Percent"/>,
        /// <see cref="WorkbookThemeVariationType.Minus50Percent"/>, or
        /// <see cref="WorkbookThemeVariationType.Minus80Percent"/>
        /// and the corresponding theme color index.
        /// </p>
        /// <p class="body">
        /// If a shape is to be used for aesthetics, such as a watermark, that shape should
        /// choose <see cref="WorkbookThemeColorType.Accent3"/> as a similar coordinate to
        /// headers.
        /// </p>
        /// </remarks>
        public WorkbookColorInfo ColorInfo
        {
            get
            {
                return _colorInfo;
            }
        }
	}

    /// <summary>
    /// Represents the image fill formatting of a worksheet shape.
    /// </summary>
    /// <seealso cref="WorksheetShape.Fill"/>
    /// <seealso cref="ShapeFillNoFill"/>
    /// <seealso cref="ShapeFillSolid"/>
    /// <seealso cref="ShapeFillImage"/>
    internal class ShapeFillImage : ShapeFill
    {
        private ImageData _image;


        /// <summary>
        /// There is no null check here. A null image is stored as given and is first used when the
        /// XML fill is built.
        /// </summary>
        public ShapeFillImage( ImageData image )
        {
            this._image = image;
        }

        /// <summary>
        /// Gets the image to be used as a fill image.
        /// </summary>
        internal ImageData Image
        {
            get
            {
                return this._image;
            }
        }

        internal override void PopulateDrawingProperties2003( WorksheetShape shape )
        {
            // Writes the same binary style value as no fill and adds no image data to the binary
            // properties. The image itself is written only on the XML path.
            uint fillDefaultDrawStyle =
                1048576u;
            shape.DrawingProperties1.Add( new PropertyTableBase.PropertyValue( PropertyType.fNoFillHitTest, fillDefaultDrawStyle ) );
        }


        internal override IEG_FillProperties ToIEG_FillProperties( ObjectModelExcelDocumentManager documentManager )
        {
            // GetResult waits until the image part has been created. Item2 becomes the embed id on
            // the blip, so the XML fill refers to that part.
            Tuple<Uri, string> imagePartReference = documentManager.CreateImagePart( this._image, null ).GetResult();

            return new CT_BlipFillProperties()
            {
                Blip = new CT_Blip()
                {
                    Embed = imagePartReference.Item2
                }
            };
        }
    }
}
