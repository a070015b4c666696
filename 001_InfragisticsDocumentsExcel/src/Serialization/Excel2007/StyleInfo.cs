namespace Infragistics.Documents.Excel.Serialization.Excel2007
{
	/// <summary>
	/// A cell style (cellStyle) of the styles part: its name, its cell style format (an index in cellStyleXfs) and, for a
	/// built-in style, the built-in style's id.
	/// </summary>
	internal class StyleInfo
	{
		public StyleInfo(string name, uint xfId, uint? builtinId)
		{
			this.Name = name;
			this.XfId = xfId;
			this.BuiltinId = builtinId;
		}

		public uint? BuiltinId { get; private set; }

		public string Name { get; private set; }

		public uint XfId { get; private set; }
	}
}
