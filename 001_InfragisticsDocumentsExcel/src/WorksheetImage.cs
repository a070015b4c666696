using System;
using System.Drawing;
using System.Drawing.Imaging;
using Infragistics.Documents.OfficeOpenXml.Core;


namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Represents an image shape on a worksheet.
	/// </summary>
	/// <seealso cref="Worksheet.Shapes"/>
	public class WorksheetImage : WorksheetShape, IWorksheetImage
	{
		#region Member Variables

		private Image			image;

		private ImageFormat preferredFormat;

		#endregion // Member Variables

		#region Constructor
		internal WorksheetImage()
		{

		}

		internal WorksheetImage(bool initializeDefaults)
			: base(initializeDefaults)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="WorksheetImage"/> class.
		/// </summary>
		/// <param name="image">The image to be represented by the shape.</param>
		/// <exception cref="ArgumentNullException"><paramref name="image"/> is null.</exception>
		public WorksheetImage(Image image)
		{
			if (image == null)
				throw new ArgumentNullException("image", Utilities.GetString("LE_ArgumentNullException_Image"));

			this.image = image;
		}
		#endregion // Constructor

		#region Image
		Image IWorksheetImage.Image
		{
			get { return this.Image; }
			set { this.Image = value; }
		}

		/// <summary>
		/// Gets the image represented by the shape.
		/// </summary>
		public Image Image
		{
			get { return this.image; }
			internal set { this.image = value; }
		}
		#endregion // Image


		#region PreferredFormat



		ImageFormat IWorksheetImage.PreferredFormat
		{
			get
			{
				return preferredFormat;
			}
			set
			{
				preferredFormat = value;
			}
		}
		#endregion // PreferredFormat

		#region Accept
		internal override TResult Accept<TArg, TResult>(IWorksheetShapeVisitor<TArg, TResult> visitor, TArg argument = default(TArg))
		{
			return visitor.VisitWorksheetImage(this, argument);
		}
		#endregion // Accept

		#region Type2003
		internal override ShapeType? Type2003
		{
			get { return ShapeType.PictureFrame; }
		}
		#endregion // Type2003

		#region Type2007
		internal override ST_ShapeType? Type2007
		{
			get { return null; }
		}
		#endregion // Type2007

		#region HasFillAndOutlineInitially
		internal override bool HasFillAndOutlineInitially
		{
			get { return false; }
		}
		#endregion // HasFillAndOutlineInitially		

		#region SetBoundsInTwips

		/// <summary>
		/// Sets the bounds of the object to the specified values and maintains aspect ratio.
		/// </summary>
		/// <param name="worksheet">The worksheet that will contain the shape.</param>
		/// <param name="bounds">The desired bounding rectangle of the object in twips.</param>
		/// <param name="maintainAspectRatio">Bool value determines whether <see cref="WorksheetShape"/> will maintain it's  original aspect ratio.</param>
		/// <exception cref="ArgumentNullException"><paramref name="worksheet"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="bounds"/> does not fit in the worksheet's cell array.</exception>
		/// <exception cref="ArgumentException"><paramref name="bounds"/> is a zero-size rectangle.</exception>
		public void SetBoundsInTwips(Worksheet worksheet, Rectangle bounds, bool maintainAspectRatio)
		{
			this.SetBoundsInTwips(worksheet, bounds, maintainAspectRatio, PositioningOptions.None);
		}

		/// <summary>
		/// Sets the bounds of the object to the specified values and maintains aspect ratio.
		/// </summary>
		/// <param name="worksheet">The worksheet that will contain the shape.</param>
		/// <param name="bounds">The desired bounding rectangle of the object in twips.</param>
		/// <param name="maintainAspectRatio">Bool value determines whether <see cref="WorksheetShape"/> will maintain it's  original aspect ratio.</param>
		/// <param name="options">A value indicating the desired locking behaviors for the <see cref="WorksheetImage"/>.</param>
		/// <exception cref="ArgumentNullException"><paramref name="worksheet"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="bounds"/> does not fit in the worksheet's cell array.</exception>
		/// <exception cref="ArgumentException"><paramref name="bounds"/> is a zero-size rectangle.</exception>
		public void SetBoundsInTwips(Worksheet worksheet, Rectangle bounds, bool maintainAspectRatio, PositioningOptions options)
		{
			if (maintainAspectRatio == false)
			{
				base.SetBoundsInTwips(worksheet, bounds, options);
				return;
			}

			// calculate height from width
			float ImageRatio = (float)this.image.Height / (float)this.image.Width;
			Size HeightBestFit = new Size();
			HeightBestFit = new Size((int)(bounds.Height / ImageRatio), bounds.Height);

			// calculate width from height
			Size WidthBestFit = new Size();
			WidthBestFit = new Size(bounds.Width, (int)(bounds.Width * ImageRatio));

			// determine which location of size fit in bounds.
			Size Newsize = new Size();
			if (HeightBestFit.Width <= bounds.Width)
			{
				Newsize = HeightBestFit;
			}
			else
			{
				Newsize = WidthBestFit;
			}

			// place in center inside inital size
			Point Location = new Point(bounds.X + (bounds.Width - Newsize.Width) / 2, bounds.Y + (bounds.Height - Newsize.Height) / 2);
			base.SetBoundsInTwips(worksheet, new Rectangle(Location, Newsize), options);
		}
		#endregion // SetBoundsInTwips
	}

}
