/*
 * Wraps a Guid in a separate type. The constructor is private, so the two explicit casts are the
 * only way to convert between Guid and ST_Guid in either direction.
 */
using System;

namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	internal struct ST_Guid
	{
		private readonly Guid _value;

		private ST_Guid(Guid value)
		{
			_value = value;
		}

		public static explicit operator Guid(ST_Guid value)
		{
			return value._value;
		}

		public static explicit operator ST_Guid(Guid value)
		{
			return new ST_Guid(value);
		}
	}
}
