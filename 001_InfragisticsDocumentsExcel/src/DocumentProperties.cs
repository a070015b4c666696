/*
 * Holds the nine string metadata values of a workbook. Load reads them from a SummaryInformation
 * and a DocumentSummaryInformation, and Save writes new instances of both into structured storage.
 * Author, Comments, Keywords, Subject and Title go in the summary set, while Category, Company,
 * Manager and Status go in the document summary set. Public setters never assign their backing
 * fields themselves: each one passes its field by reference to a ChangeInfo entry, found by the
 * property's ID constant in a shared static table. The owning Workbook is kept only to answer
 * IChangeInfoContext, and PropertyChanged is raised through IRaisePropChangeEvent.
 */
namespace Infragistics.Documents.Excel {

    #region Using Directives
    using System;
    using System.ComponentModel;
    using Infragistics.Documents.Core.StructuredStorage;
    using Infragistics.Documents.Core.StructuredStorage.FileTypes;

    #endregion // Using Directives

    /// <summary>
    /// The document properties stored in the metadata of a workbook.
    /// </summary>
    public class DocumentProperties : IChangeInfoContext, INotifyPropertyChanged, IRaisePropChangeEvent {
		/// <summary>
		/// Each ID is the slot of that property's ChangeInfo in _ChangeInfos, counted from zero in
		/// alphabetical order of property name.
		/// </summary>
		private const int AuthorID = 0;
		private const int CategoryID = 1;
		private const int CommentsID = 2;
		private const int CompanyID = 3;
		private const int KeywordsID = 4;
		private const int ManagerID = 5;
		private const int StatusID = 6;
		private const int SubjectID = 7;
		private const int TitleID = 8;
		/// <summary>
		/// NextID is one past the last ID and sets the size of the ChangeInfo array. With nine
		/// properties it is 9, so a new property needs the next free ID here and NextID raised by
		/// one, or its setter's index falls outside the array.
		/// </summary>
		private const int NextID = 9;

		/// <summary>
		/// The owner passed at construction, used only by IChangeInfoContext.Workbook.
		/// </summary>
		private Workbook workbook;
		/// <summary>
		/// Null is an allowed value for every field and passes through Load and Save unchanged.
		/// Only Author and Manager are checked for null, and only before trimming.
		/// </summary>
		private string _author;
		private string _category;
		private string _comments;
		private string _company;
		private string _keywords;
		private string _manager;
		private string _status;
		private string _subject;
		private string _title;

        #region Constructor (Internal)

        internal DocumentProperties(Workbook owner) {
            this.workbook = owner;
        } 

        #endregion // Constructor (Internal)

        #region Load

        /// <summary>
        /// Both information objects must be non-null, since their Properties are read without
        /// checks. Each value is cast directly to string, so a stored value of another type throws
        /// InvalidCastException. In that case no field changes, because every read finishes before
        /// the first assignment.
        /// </summary>
        internal void Load( SummaryInformation summaryInformation,
            DocumentSummaryInformation documentSummaryInformation )
        {
            // The fields in this class are stored in the two information streams
            // that provide document metadata.

            string author = (string)summaryInformation.Properties[SummaryPropertyType.Author];
            // Category, Company, Manager and Status come from the document summary set and the
            // rest from the summary set, matching where Save writes each one.
            string category = (string)documentSummaryInformation.Properties[DocumentSummaryPropertyType.Category];
            string comments = (string)summaryInformation.Properties[SummaryPropertyType.Comments];
            string company = (string)documentSummaryInformation.Properties[DocumentSummaryPropertyType.Company];
            string keywords = (string)summaryInformation.Properties[SummaryPropertyType.Keywords];
            string manager = (string)documentSummaryInformation.Properties[DocumentSummaryPropertyType.Manager];
            string subject = (string)summaryInformation.Properties[SummaryPropertyType.Subject];
            string status = (string)documentSummaryInformation.Properties[DocumentSummaryPropertyType.Status];
            string title = (string)summaryInformation.Properties[SummaryPropertyType.Title];

            // Fields are set directly rather than through the public setters, so loading bypasses
            // the ChangeInfo entries that the setters rely on.
            this._author = author;
            this._category = category;
            this._comments = comments;
            this._company = company;
            this._keywords = keywords;
            this._manager = manager;
            this._subject = subject;
            this._status = status;
            this._title = title;
        } 
        #endregion // Load

        #region Save

        /// <summary>
        /// Builds fresh property sets from the current fields, so what is written comes from these
        /// nine fields and not from the objects that were passed to Load.
        /// </summary>
        internal void Save( StructuredStorageManager manager ) {

            SummaryInformation summaryInformation = new SummaryInformation();
            DocumentSummaryInformation documentSummaryInformation = new DocumentSummaryInformation();

            // Author and Manager are trimmed only in the written copy, so "  Ann Lee " is saved as
            // "Ann Lee" while the field keeps its spaces. The other seven values are written as
            // they are, and null stays null.
            summaryInformation.Properties[SummaryPropertyType.Author] = _author != null ? _author.Trim( ) : null;
            documentSummaryInformation.Properties[DocumentSummaryPropertyType.Category] = _category;
            summaryInformation.Properties[SummaryPropertyType.Comments] = _comments;
            documentSummaryInformation.Properties[DocumentSummaryPropertyType.Company] = _company;
            summaryInformation.Properties[SummaryPropertyType.Keywords] = _keywords;
            documentSummaryInformation.Properties[DocumentSummaryPropertyType.Manager] = _manager != null ? _manager.Trim( ) : null;
            summaryInformation.Properties[SummaryPropertyType.Subject] = _subject;
            documentSummaryInformation.Properties[DocumentSummaryPropertyType.Status] = _status;
            summaryInformation.Properties[SummaryPropertyType.Title] = _title;



            System.IO.Stream stream;

            // The document summary stream is added first and the summary stream second. If AddFile
            // returns null for one of them, that set is skipped and the other is still saved.
            stream = manager.AddFile(
                "\u0005DocumentSummaryInformation" );
            if ( stream != null )
                documentSummaryInformation.Save( stream );

            stream = manager.AddFile( "\u0005SummaryInformation" );
            if ( stream != null )
                summaryInformation.Save( stream );

        }

        #endregion // Save

        #region Change Infos Support

        /// <summary>
        /// Binds a property name, getter and setter to the DocumentProperties change action, so one
        /// table entry can read and write that property on any instance.
        /// </summary>
        private static ChangeInfo<DocumentProperties, TValue> CreateChangeInfo<TValue>(string name,
            Func<DocumentProperties, TValue> getter, Action<DocumentProperties, TValue> setter)
        {
            return new ChangeInfo<DocumentProperties, TValue>(name, ExcelChangeAction.DocumentProperties,
                getter, setter);
        }

        /// <summary>
        /// Static and shared by every instance, it is built once by CreateChangeInfos when the type
        /// initializes. The setters index it by ID, so its slots must line up with the ID
        /// constants.
        /// </summary>
        private static readonly ChangeInfo[] _ChangeInfos = CreateChangeInfos();
        private static ChangeInfo[]  CreateChangeInfos()
        {
            // Sized by NextID so that every ID from AuthorID to TitleID has a slot.
            ChangeInfo[] changeInfos = new ChangeInfo[NextID];
			// Each entry is stored under its ID constant. Its setter lambda calls the public
			// property, which routes back through this same entry, and its getter reads the public
			// property.
			changeInfos.PopulateArray( AuthorID,
				CreateChangeInfo<string>( "Author",
					d => d.Author,
					( d, v ) => d.Author = v ) );

			changeInfos.PopulateArray( CategoryID,
				CreateChangeInfo<string>( "Category",
					d => d.Category,
					( d, v ) => d.Category = v ) );

			changeInfos.PopulateArray( CommentsID,
				CreateChangeInfo<string>( "Comments",
					d => d.Comments,
					( d, v ) => d.Comments = v ) );

			changeInfos.PopulateArray( CompanyID,
				CreateChangeInfo<string>( "Company",
					d => d.Company,
					( d, v ) => d.Company = v ) );

			changeInfos.PopulateArray( KeywordsID,
				CreateChangeInfo<string>( "Keywords",
					d => d.Keywords,
					( d, v ) => d.Keywords = v ) );

			changeInfos.PopulateArray( ManagerID,
				CreateChangeInfo<string>( "Manager",
					d => d.Manager,
					( d, v ) => d.Manager = v ) );

			changeInfos.PopulateArray( StatusID,
				CreateChangeInfo<string>( "Status",
					d => d.Status,
					( d, v ) => d.Status = v ) );

			changeInfos.PopulateArray( SubjectID,
				CreateChangeInfo<string>( "Subject",
					d => d.Subject,
					( d, v ) => d.Subject = v ) );

			changeInfos.PopulateArray( TitleID,
				CreateChangeInfo<string>( "Title",
					d => d.Title,
					( d, v ) => d.Title = v ) );

            return changeInfos;
        } 

        #endregion // Change Infos Support

        #region Author

        /// <summary>
        /// Gets or sets the author of the document.
        /// </summary>
        /// <returns>The author's name.</returns>
        public string Author
        {
            get
            {
                return _author;
            }
            set
            {
				// Passing the backing field by reference lets the Author entry write it, so the
				// setter never assigns _author itself. The other setters follow the same pattern
				// with their own ID.
				_ChangeInfos[AuthorID].UpdateField( this, ref this._author, value );
            }
        } 

        #endregion // Author

        #region Category

        /// <summary>
        /// Gets or sets the category of the document.
        /// </summary>
        /// <returns>The category.</returns>
        public string Category
        {
            get
            {
                return _category;
            }
            set
            {
				_ChangeInfos[CategoryID].UpdateField( this, ref this._category, value );
            }
        } 

        #endregion // Category

        #region Comments

        /// <summary>
        /// Gets/sets the comments.
        /// </summary>
        /// <returns>The comments.</returns>
        public string Comments
        {
            get
            {
                return _comments;
            }
            set
            {
				_ChangeInfos[CommentsID].UpdateField( this, ref this._comments, value );
            }
        } 

        #endregion // Comments

        #region Company

        /// <summary>
        /// Gets or sets the company.
        /// </summary>
        /// <returns>The company.</returns>
        public string Company
        {
            get
            {
                return _company;
            }
            set
            {
				_ChangeInfos[CompanyID].UpdateField( this, ref this._company, value );
            }
        } 

        #endregion // Company

        #region Keywords

        /// <summary>
        /// Gets or sets the keywords.
        /// </summary>
        /// <returns>The keywords.</returns>
        public string Keywords
        {
            get
            {
                return _keywords;
            }
            set
            {
				_ChangeInfos[KeywordsID].UpdateField( this, ref this._keywords, value );
            }
        } 

        #endregion // Keywords

        #region Manager

        /// <summary>
        /// Gets or sets the manager.
        /// </summary>
        /// <returns>The manager.</returns>
        public string Manager
        {
            get
            {
                return _manager;
            }
            set
            {
				_ChangeInfos[ManagerID].UpdateField( this, ref this._manager, value );
            }
        } 

        #endregion // Manager

        #region Status

        /// <summary>
        /// Gets or sets the Status of the document.
        /// </summary>
        /// <returns>The document's status.</returns>
        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
				_ChangeInfos[StatusID].UpdateField( this, ref this._status, value );
            }
        } 

        #endregion // Status

        #region Subject

        /// <summary>
        /// Gets or sets the subject of the document.
        /// </summary>
        /// <returns>The subject.</returns>
        public string Subject
        {
            get
            {
                return _subject;
            }
            set
            {
				_ChangeInfos[SubjectID].UpdateField( this, ref this._subject, value );
            }
        } 

        #endregion // Subject

        #region Title

        /// <summary>
        /// Gets or sets the title of the document.
        /// </summary>
        /// <returns>The document's title.</returns>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
				_ChangeInfos[TitleID].UpdateField( this, ref this._title, value );
            }
        } 

        #endregion // Title

        #region IChangeInfoContext Members

		/// <summary>
		/// Change tracking gets its workbook from the owner given at construction.
		/// </summary>
		Workbook IChangeInfoContext.Workbook
        {
            get { return workbook; }
        }

		/// <summary>
		/// Document properties belong to the whole workbook, so no worksheet is reported.
		/// </summary>
		Worksheet IChangeInfoContext.Worksheet { get { return null; } }

		/// <summary>
		/// The instance itself is reported as the source of a change.
		/// </summary>
		object IChangeInfoContext.Source { get { return this; } } 

		#endregion // IChangeInfoContext Members

		#region INotifyPropertyChanged Members

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Explicit implementation, so code that holds only IRaisePropChangeEvent can raise
		/// PropertyChanged on this object.
		/// </summary>
		void IRaisePropChangeEvent.RaisePropertyChanged(string property)
		{
			this.RaisePropertyChanged(property);
		}

		void RaisePropertyChanged(string propname) {
			// With no subscribers the event is null and nothing is raised.
			if (this.PropertyChanged != null) {
				this.PropertyChanged(this, new PropertyChangedEventArgs(propname));
			}
		}

		#endregion // INotifyPropertyChanged Members
	}
}
