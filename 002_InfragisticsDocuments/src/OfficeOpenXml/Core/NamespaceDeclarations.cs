// Namespaces named by using directives whose types are not among these sources.
namespace Infragistics.Documents.OfficeOpenXml.Core.GraphicsEngine { }
namespace Infragistics.Documents.OfficeOpenXml.Core.Packaging { }
namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions.Schema { }
namespace Infragistics.Documents.OfficeOpenXml.Excel { }
