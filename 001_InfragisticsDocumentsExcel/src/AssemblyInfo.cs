using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Documents.Excel.Tests")]
