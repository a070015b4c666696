#pragma warning disable 1591
namespace Infragistics.Documents.Excel
{
	using System;

	using Infragistics.Documents.Core;
	using Infragistics.Documents.Excel.Serialization;
	using Infragistics.Documents.Excel.Serialization.BIFF8.EscherRecords;
	using Infragistics.Documents.Excel.Serialization.BIFF8.EscherRecords.Shapes;
    using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers;
    using Infragistics.Documents.OfficeOpenXml.Core;

	/// <summary>
	/// Represents the outline of a worksheet shape.
	/// </summary>
	public abstract class ShapeOutline
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeOutline"/> class.
        /// </summary>
        protected ShapeOutline()
		{
		}

        /// <summary>
        /// Optional line ends. When either one is null, PopulateLineEndProperties2007 leaves that
        /// end unset on the XML line.
        /// </summary>
        internal CT_LineEndProperties HeadEndProperties { get; set; }
        internal CT_LineEndProperties TailEndProperties { get; set; }

		#region ShapeOutline

		/// <summary>
		/// Converts a System.Drawing.Color instance to a BorderColor instance.
		/// </summary>
		/// <param name="solidColor">A System.Drawing.Color representation of the color.</param>
		public static ShapeOutline FromColor( System.Drawing.Color solidColor )
		{
			return new ShapeOutlineSolid( solidColor );
		}

        /// <summary>
        /// Converts a WorkbookColorInfo instance to a ShapeOutline instance.
        /// </summary>
		/// <remarks>
		/// <p class="body">
		/// This call is valid only for compatibility with previous versions of WorkbookColorInfo where ShapeOutline had accepted
		/// WorkbookColors to have a ShapeOutline colored based on the workbook theme colour. All new code should use
		/// ShapeOutline(WorkbookColorInfo). See WorkbookColorInfo
		/// </p>
		/// <seealso cref="WorkbookColorInfo"/>
		/// </remarks>
        /// <param name="solidColorInfo">A WorkbookColorInfo representation of the color</param>
        public static ShapeOutline FromColorInfo( WorkbookColorInfo solidColorInfo )
        {
            return new ShapeOutlineSolid( solidColorInfo );
        }

		#endregion //ShapeOutline

		#region Internal Methods
        internal abstract void PopulateDrawingProperties2003( WorksheetShape shape );
        internal abstract CT_LineProperties ToCT_LineProperties();

        /// <summary>
        /// Base flags for the binary fNoLineDrawDash property. A non-connector gets 524288. A
        /// connector gets 524288 | 1048592 = 1572880; the two values share no bits, so this equals
        /// their sum.
        /// </summary>
        internal static uint GetDefaultLineStyleNoLineDrawDash( WorksheetShape shape )
        {
            uint lineDefaultDrawDash =
                524288u;

            if( shape.IsConnector )
            {
                lineDefaultDrawDash = lineDefaultDrawDash |
                    1048592u;
            }

            return lineDefaultDrawDash;
        }
        /// <summary>
        /// Width 0 means no explicit width is written. Among the outlines shown, only
        /// ShapeOutlineSolid reads this value.
        /// </summary>
        internal int WidthInternal { get; set; }

        internal void PopulateLineEndProperties2007( CT_LineProperties lineProperties )
        {
            if( null != this.HeadEndProperties )
                lineProperties.HeadEnd = this.HeadEndProperties;
            if( null != this.TailEndProperties )
                lineProperties.TailEnd = this.TailEndProperties;
        }

        #endregion // Internal Methods
	}

    internal sealed class ShapeOutlineNoOutline : ShapeOutline
	{
        private ShapeOutlineNoOutline()
		{
		}

        /// <summary>
        /// The private constructor and this static field mean every shape without an outline shares
        /// one object.
        /// </summary>
        internal static readonly ShapeOutlineNoOutline Instance = new ShapeOutlineNoOutline();

        internal override void PopulateDrawingProperties2003( WorksheetShape shape )
        {
            // Writes only the base flags; no color properties are added for a missing outline.
            uint lineDefaultDrawDash = GetDefaultLineStyleNoLineDrawDash( shape );
            shape.DrawingProperties1.Add( new PropertyTableBase.PropertyValue( PropertyType.fNoLineDrawDash, lineDefaultDrawDash ) );
        }

        internal override CT_LineProperties ToCT_LineProperties()
        {
            // The line element is still written, with a no-fill fill, so it can carry the head and
            // tail line ends.
            var lineProperties = new CT_LineProperties()
            {
                Fill = new CT_NoFillProperties()
            };

            this.PopulateLineEndProperties2007( lineProperties );

            return lineProperties;
        }
    }

    /// <summary>
	/// Represents the solid formatting of a worksheet shape.
	/// </summary>
	public class ShapeOutlineSolid : ShapeOutline
	{
        readonly WorkbookColorInfo _colorInfo;
        
        /// <summary>
		/// Initializes a new instance of the <see cref="ShapeOutlineSolid"/> class.
		/// </summary>
        public ShapeOutlineSolid( )
		{
            // The default is the automatic color, not a fixed color value.
            _colorInfo = WorkbookColorInfo.Automatic;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeOutlineSolid"/> class.
        /// </summary>
        /// <param name="color">The solid color to outline the shape with</param>
        public ShapeOutlineSolid( System.Drawing.Color color ) :
            this ( new WorkbookColorInfo( color, null, null, false, true ) )
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeOutlineSolid"/> class.
        /// </summary>
        /// <param name="colorInfo">
        /// The solid color to outline the shape with, including support specific to the document model.
        /// </param>
        public ShapeOutlineSolid( WorkbookColorInfo colorInfo )
        {
            _colorInfo = colorInfo;
        }

        internal override void PopulateDrawingProperties2003( WorksheetShape shape )
        {
            // Adds 8 to the base flags. A plain shape gets 524296 and a connector gets 1572888.
            uint lineDefaultDrawDash = GetDefaultLineStyleNoLineDrawDash( shape ) |
                8;

            shape.PopulateColorProperties( _colorInfo, PropertyType.LineStyleColor, PropertyType.LineStyleOpacity );

            shape.DrawingProperties1.Add( new PropertyTableBase.PropertyValue( PropertyType.fNoLineDrawDash, lineDefaultDrawDash ) );
        }

        internal override CT_LineProperties ToCT_LineProperties()
        {
            var lineProperties = new CT_LineProperties()
            {
                Fill = ObjectModelDrawingPartManager.CreateCT_SolidFillProperties( _colorInfo )
            };

            // The width is written only when it is non-zero. It is cast directly to the XML
            // coordinate type, with no unit conversion here.
            if( this.WidthInternal != 0 )
                lineProperties.W = new ST_LineWidth( (ST_Coordinate32Unqualified)this.WidthInternal );

            this.PopulateLineEndProperties2007( lineProperties );

            return lineProperties;
        }

        /// <summary>
        /// Gets or sets the shape's solid outline color.
        /// </summary>
		[Obsolete( "Color has been deprecated. Use ColorInfo instead. Additionally, ShapeOutlineSolid is now immutable, so setting the Color will cause an InvalidOperationException.", false )]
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
                // Always throws, because _colorInfo is readonly and the outline cannot be changed
                // after construction.
                throw new InvalidOperationException( Utilities.GetString("LE_InvalidOperationException_ShapeOutlineSolidIsImmutable") );
			}
        }
        
        /// <summary>
        /// Gets the shape's solid outline color.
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
}
