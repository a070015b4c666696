// Stand-in for the parts of the library's calc and formula layer that the files import but use no type of: each namespace is
// declared empty so that the using directives resolve. None of them holds anything here.
namespace Infragistics.Documents.Core.Dependencies { }
namespace Infragistics.Documents.Excel.External { }
namespace Infragistics.Documents.Excel.Util { }
