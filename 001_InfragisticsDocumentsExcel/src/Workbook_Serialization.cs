using System;
using System.IO;
using Infragistics.Documents.Core;
using Infragistics.Documents.Excel.Serialization;
using Infragistics.Documents.Excel.Serialization.BIFF8;

namespace Infragistics.Documents.Excel
{
	// Saving a workbook to a file or stream and loading one from it.
	public partial class Workbook
	{
		#region Load

		/// <summary>
		/// Loads the workbook in the specified file.
		/// </summary>
		/// <param name="fileName">The path of the workbook file.</param>
		/// <param name="loadOptions">The options of loading, or null for the defaults.</param>
		/// <exception cref="ArgumentNullException"><paramref name="fileName"/> is null.</exception>
		/// <exception cref="ArgumentException">The file holds no workbook.</exception>
		/// <exception cref="NotSupportedException">The file is in the Excel 97-2003 format, which cannot be loaded.</exception>
		public static Workbook Load( string fileName, WorkbookLoadOptions loadOptions = null )
		{
			Utilities.VerifyNotNull( fileName, "fileName" );

			using ( FileStream stream = new FileStream( fileName, FileMode.Open, FileAccess.Read, FileShare.Read ) )
				return Workbook.Load( stream, loadOptions );
		}

		/// <summary>
		/// Loads the workbook in the specified stream, whose format is read from its content.
		/// </summary>
		/// <param name="stream">The stream holding the workbook.</param>
		/// <param name="loadOptions">The options of loading, or null for the defaults.</param>
		/// <exception cref="ArgumentNullException"><paramref name="stream"/> is null.</exception>
		/// <exception cref="ArgumentException">The stream holds no workbook.</exception>
		/// <exception cref="NotSupportedException">The stream holds an Excel 97-2003 workbook, which cannot be loaded.</exception>
		public static Workbook Load( Stream stream, WorkbookLoadOptions loadOptions = null )
		{
			Utilities.VerifyNotNull( stream, "stream" );

			WorkbookFormat format = Workbook.GetWorkbookFormat( stream, loadOptions );
			if ( format == WorkbookFormat.Undefined )
				throw new ArgumentException( Utilities.GetString( "LE_ArgumentException_InvalidWorkbookFormat" ), "stream" );

			Workbook workbook = new Workbook( format );

			string fileName = Utilities.GetFileName( stream );
			if ( fileName != null )
				workbook.LoadingPath = Path.GetDirectoryName( Path.GetFullPath( fileName ) );

			if ( loadOptions != null )
				loadOptions.SetOpenPasswordOnWorkbook( workbook );

			WorkbookLoadManager loadManager = Utilities.Is2003Format( format )
				? (WorkbookLoadManager)new WorkbookLoadManagerExcel2003( workbook, fileName )
				: new WorkbookLoadManagerExcel2007( workbook, stream, loadOptions );

			using ( loadManager )
				loadManager.Load().Wait();

			return workbook;
		}

		#endregion //Load

		#region Save

		/// <summary>
		/// Saves the workbook to the specified file, in the workbook's <see cref="CurrentFormat"/>.
		/// </summary>
		/// <param name="fileName">The path of the file to write; an existing file is replaced. When saving fails, no file is left.</param>
		/// <param name="saveOptions">The options of saving, or null for the defaults.</param>
		/// <exception cref="ArgumentNullException"><paramref name="fileName"/> is null.</exception>
		/// <exception cref="NotSupportedException">The workbook is in the Excel 97-2003 format, which cannot be saved.</exception>
		public void Save( string fileName, WorkbookSaveOptions saveOptions = null )
		{
			Utilities.VerifyNotNull( fileName, "fileName" );

			// The file is emptied only once it is open: a file that cannot be opened is left as it is.
			FileStream stream = new FileStream( fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None );
			try
			{
				using ( stream )
				{
					stream.SetLength( 0 );
					this.Save( stream, saveOptions );
				}
			}
			catch
			{
				// No partly written file is left behind.
				File.Delete( fileName );
				throw;
			}
		}

		/// <summary>
		/// Saves the workbook to the specified stream, in the workbook's <see cref="CurrentFormat"/>.
		/// </summary>
		/// <param name="stream">The stream to write the workbook to.</param>
		/// <param name="saveOptions">The options of saving, or null for the defaults.</param>
		/// <exception cref="ArgumentNullException"><paramref name="stream"/> is null.</exception>
		/// <exception cref="NotSupportedException">The workbook is in the Excel 97-2003 format, which cannot be saved.</exception>
		public void Save( Stream stream, WorkbookSaveOptions saveOptions = null )
		{
			Utilities.VerifyNotNull( stream, "stream" );

			WorkbookSaveManager saveManager = Utilities.Is2003Format( this.CurrentFormat )
				? (WorkbookSaveManager)new WorkbookSaveManagerExcel2003( this, Utilities.GetFileName( stream ) )
				: new Serialization.Excel2007.WorkbookSaveManagerExcel2007( this, stream, saveOptions );

			using ( saveManager )
				saveManager.Save().Wait();
		}

		#endregion //Save
	}
}
