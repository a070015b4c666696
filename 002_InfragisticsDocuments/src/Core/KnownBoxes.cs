using System.Collections.Generic;

namespace Infragistics.Documents.Core
{
	/// <summary>
	/// Hands out one shared boxed instance per value, so that values pushed as objects are not boxed again each time.
	/// </summary>
	internal static class KnownBoxes
	{
		/// <summary>
		/// Returns the shared boxed instance of the specified value.
		/// </summary>
		public static object Get<T>(T value) where T : struct
		{
			return Cache<T>.Get(value);
		}

		private static class Cache<T> where T : struct
		{
			private static readonly Dictionary<T, object> Boxes = new Dictionary<T, object>();

			public static object Get(T value)
			{
				lock (Boxes)
				{
					object box;
					if (!Boxes.TryGetValue(value, out box))
					{
						box = value;
						Boxes.Add(value, box);
					}

					return box;
				}
			}
		}
	}
}
