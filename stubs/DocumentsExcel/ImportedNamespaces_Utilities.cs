// Stand-in for the parts of the library that the utilities import without using a type of (conditional formatting, drawing,
// diagnostics, pivot tables, layout, sorting): each namespace is declared empty so that the using
// directives resolve.
namespace Infragistics.Documents.Core.ConditionalFormatting { }
namespace Infragistics.Documents.Core.DrawingUtilities { }
namespace Infragistics.Documents.Core.Layout { }
namespace Infragistics.Documents.Core.Sorting { }
namespace Infragistics.Documents.Excel.ConditionalFormatting { }
namespace Infragistics.Documents.Excel.Diagnostics { }
namespace Infragistics.Documents.Excel.Diagnostics.Internal { }
namespace Infragistics.Documents.Excel.Pivot { }
