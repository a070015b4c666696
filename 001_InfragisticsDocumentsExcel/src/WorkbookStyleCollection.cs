using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The collection of the cell styles of a workbook. It always holds the Normal style.
	/// </summary>
	public sealed class WorkbookStyleCollection
	{
		#region Static Members

		private static readonly WorkbookBuiltInStyle[] presetCellStyles = new WorkbookBuiltInStyle[]
		{
			new WorkbookBuiltInStyle( null, BuiltInStyleType.Normal, "Normal" ),
			new WorkbookBuiltInStyle( null, BuiltInStyleType.Hyperlink, "Hyperlink" ),
			new WorkbookBuiltInStyle( null, BuiltInStyleType.FollowedHyperlink, "Followed Hyperlink" ),
		};

		#endregion //Static Members

		#region Member Variables

		private readonly Workbook workbook;
		private readonly List<WorkbookStyle> styles = new List<WorkbookStyle>();
		private readonly WorkbookStyle normalStyle;

		#endregion //Member Variables

		#region Constructor

		internal WorkbookStyleCollection( Workbook workbook )
		{
			this.workbook = workbook;
			this.normalStyle = presetCellStyles[ 0 ].Clone( workbook );
			this.styles.Add( this.normalStyle );
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets the Normal style, which cells without a style of their own have.
		/// </summary>
		public WorkbookStyle NormalStyle
		{
			get { return this.normalStyle; }
		}

		/// <summary>
		/// The built-in styles a workbook can add, owned by no workbook.
		/// </summary>
		internal static IEnumerable<WorkbookBuiltInStyle> PresetCellStyles
		{
			get { return presetCellStyles; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Adds a style of this workbook whose name is not in the collection yet.
		/// </summary>
		internal WorkbookStyle Add( WorkbookStyle style )
		{
			Utilities.VerifyNotNull( style, "style" );

			if ( style.Workbook != this.workbook )
				throw new ArgumentException( Utilities.GetString( "LE_ArgumentException_StyleFromOtherWorkbook" ), "style" );

			foreach ( WorkbookStyle existing in this.styles )
			{
				if ( String.Equals( existing.Name, style.Name, StringComparison.CurrentCultureIgnoreCase ) )
					throw new ArgumentException( Utilities.GetString( "LE_ArgumentException_StyleNameAlreadyExists", style.Name ), "style" );
			}

			this.styles.Add( style );
			return style;
		}

		/// <summary>
		/// Gets the built-in style of the specified type, or null if the collection does not hold it.
		/// </summary>
		internal WorkbookStyle GetBuiltInStyle( BuiltInStyleType type )
		{
			foreach ( WorkbookStyle style in this.styles )
			{
				WorkbookBuiltInStyle builtInStyle = style as WorkbookBuiltInStyle;
				if ( builtInStyle != null && builtInStyle.Type == type )
					return builtInStyle;
			}

			return null;
		}

		#endregion //Methods
	}
}
