// Stand-in for the shapes collection of a worksheet or shape group: it keeps the shapes added to it in order; adding
// a shape does not check it, give it an id or place it.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	public class WorksheetShapeCollection : ICollection<WorksheetShape>
	{
		private readonly List<WorksheetShape> _shapes = new List<WorksheetShape>();

		internal WorksheetShapeCollection() { }

		public int Count { get { return _shapes.Count; } }

		public WorksheetShape this[int index] { get { return _shapes[index]; } }

		public void Add(WorksheetShape shape)
		{
			_shapes.Add(shape);
		}

		public void Clear()
		{
			_shapes.Clear();
		}

		public bool Contains(WorksheetShape shape)
		{
			return _shapes.Contains(shape);
		}

		public void CopyTo(WorksheetShape[] array, int arrayIndex)
		{
			_shapes.CopyTo(array, arrayIndex);
		}

		bool ICollection<WorksheetShape>.IsReadOnly { get { return false; } }

		public bool Remove(WorksheetShape shape)
		{
			return _shapes.Remove(shape);
		}

		/// <summary>
		/// Removes the shapes that are not placed on a worksheet.
		/// </summary>
		internal void RemoveInvalidShapes()
		{
			_shapes.RemoveAll(s => s.TopLeftCornerCell == null || s.BottomRightCornerCell == null);
		}

		public IEnumerator<WorksheetShape> GetEnumerator() { return _shapes.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
	}
}
