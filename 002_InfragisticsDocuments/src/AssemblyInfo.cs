using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Fensarix.Documents.Excel.v16.1")]
[assembly: InternalsVisibleTo("Documents.Core.Tests")]
[assembly: InternalsVisibleTo("Documents.Excel.Tests")]
