// Stand-in for an item of an OLE link; it only keeps what it is given.
namespace Infragistics.Documents.Excel
{
	internal class OleItem
	{
		public OleItem(string name, bool icon, bool advise, bool preferPic)
		{
			this.Name = name;
			this.Icon = icon;
			this.Advise = advise;
			this.PreferPic = preferPic;
		}

		public bool Advise { get; private set; }
		public bool Icon { get; private set; }
		public string Name { get; private set; }
		public bool PreferPic { get; private set; }
	}
}
