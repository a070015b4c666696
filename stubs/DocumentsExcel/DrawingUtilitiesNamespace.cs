// Stand-in for the drawing helpers of the Core library that the Excel files import without using a type of: the
// namespace is declared empty so that the using directive resolves.
namespace Infragistics.Documents.Core.DrawingUtilities { }
