// Stand-in for the parts of the library's serialization layer that the files import but use no type of: each
// namespace is declared empty so that the using directives resolve. None of them holds anything here.
namespace Infragistics.Documents.Core.CompoundFile { }
namespace Infragistics.Documents.Core.Serialization { }
namespace Infragistics.Documents.Core.Shapes { }
namespace Infragistics.Documents.Excel.Comments { }
namespace Infragistics.Documents.Excel.FileFormat.BIFF8 { }
namespace Infragistics.Documents.Excel.IO { }
namespace Infragistics.Documents.Excel.Serialization.BIFF8.EscherRecords.Shapes { }
namespace Infragistics.Documents.Excel.Serialization.Excel2007.ConditionalFormatting { }
namespace Infragistics.Documents.Excel.Serialization.Excel2007.CoreProperties { }
namespace Infragistics.Documents.Excel.Serialization.Excel2007.Excel.MainContent { }
namespace Infragistics.Documents.Excel.Serialization.Excel2007.Excel.Styles { }
namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.TextBoxes { }
namespace Infragistics.Documents.Excel.Serialization.Excel97.BIFF8.NamespaceDefinitions { }
namespace Infragistics.Documents.Excel.Serialization.OOXML.Excel2007.NamespaceDefinitions { }
namespace Infragistics.Documents.Excel.Serialization.OOXML.ExternalReferences { }
namespace Infragistics.Documents.Excel.Serialization.OOXML.Internal { }
namespace Infragistics.Documents.Excel.Serialization.OPC.Alternate { }
namespace Infragistics.Documents.Excel.Serialization.OpenXml.Drawing.Charts { }
namespace Infragistics.Documents.Excel.Serialization.OpenXml.Pivot { }
namespace Infragistics.Documents.Excel.Serialization.ReaderWriter.Biff { }
namespace Infragistics.Documents.Excel.Serialization.Serializers { }
namespace Infragistics.Documents.Excel.Serialization.Xlsb { }
namespace Infragistics.Documents.Excel.Shapes.Serialization.ShapeSerialization { }
namespace Infragistics.Documents.OfficeOpenXml.Core.Packaging { }
namespace Infragistics.Documents.OfficeOpenXml.XLSX.Serialization { }
namespace Infragistics.Serialization { }
