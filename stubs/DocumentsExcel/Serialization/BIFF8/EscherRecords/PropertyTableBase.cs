// Stand-in for the Escher property table of the BIFF8 drawing records: it keeps property values; no record is read
// or written from it.
namespace Infragistics.Documents.Excel.Serialization.BIFF8.EscherRecords
{
	internal abstract class PropertyTableBase
	{
		internal class PropertyValue
		{
			public PropertyValue( PropertyType propertyType, object value )
			{
				this.PropertyType = propertyType;
				this.Value = value;
			}

			public PropertyType PropertyType { get; private set; }
			public object Value { get; set; }
		}
	}
}
